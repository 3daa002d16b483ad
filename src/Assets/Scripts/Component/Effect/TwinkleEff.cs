/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
	public class TwinkleEff:MonoBehaviour
	{
	}
}
