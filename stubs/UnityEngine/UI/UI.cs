// Stand-in for UnityEngine.UI: the components keep the values the game sets and draw nothing;
// a Button calls its onClick on a click when it is interactable.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public bool useLegacyMeshGeneration { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class MaskableGraphic : Graphic { }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public int fillOrigin;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        // About half the font size a character, as a plain font measures.
        public float preferredWidth => (text ?? "").Length * fontSize * 0.5f;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Left at the default struct value, with all four colors transparent black, whereas a
        /// Unity Selectable starts with ColorBlock.defaultColorBlock.
        /// </summary>
        public ColorBlock colors;
        public SpriteState spriteState;
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        public Graphic targetGraphic;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button counts here, and only the interactable flag is read, whereas
            // Unity's Button takes the left button only and also honours parent CanvasGroups.
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public bool vertical = true;
        public float verticalNormalizedPosition = 1;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset(0, 0, 0, 0);
        public TextAnchor childAlignment;
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing;
        public int constraintCount = 2;
    }

    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// Unity's CanvasScaler defaults to 800 by 600; this one starts at 720 by 1280.
        /// </summary>
        public Vector2 referenceResolution = new Vector2(720, 1280);
        public float matchWidthOrHeight;
    }

    /// <summary>Finds the active raycast targets under the pointer among the canvas's graphics.</summary>
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (var t in transform.Tree())
            {
                var g = t.GetComponent<Graphic>();
                if (g == null || !g.raycastTarget || !t.gameObject.activeInHierarchy) continue;
                var rt = (RectTransform)t;
                var local = rt.InverseTransformPoint(eventData.position);
                var r = rt.rect;
                if (local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height)
                    resultAppendList.Insert(0, new RaycastResult { gameObject = t.gameObject });
            }
        }
    }
}
