/*
 * A maskable UI graphic whose mesh is cleared on every rebuild, so it draws nothing.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public class NoRenderRaycast : MaskableGraphic {

		protected NoRenderRaycast()
		{
            useLegacyMeshGeneration = false;
		}

		protected override void OnPopulateMesh(VertexHelper toFill) {
			toFill.Clear ();
		}
	}
}
