/*
 * Adapts UI elements to screens whose aspect differs from 9:16. The first Init across all
 * instances records the screen size and sets the shared Config.SizeType, choosing between no
 * change, width scaling and height scaling. Each instance then applies Config.SizeFactor or
 * Config.ScaleFactor to its size, anchored position and scale, as set by its own flags, and
 * records the resulting scale in LocalScale. Init works on the current values, so calling it again
 * applies the factors again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdaptiveHelper : MonoBehaviour
{
    public bool IsSetSize;
    public bool IsSetLocalPosition;
    public bool IsSetAnchoredPosition;
    public SetScaleType SetScaleType;
    public bool IsSetWith3DObject;

    /// <summary>
    /// Written only by the scale branches of Init; until then it stays at the default zero vector.
    /// </summary>
    public Vector3 LocalScale { get; set; }

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // Config.IsCalcSize makes the screen classification run once, shared by all instances.
        if (!Config.IsCalcSize)
        {
            Config.ScreenWidthS = Screen.width;
            Config.ScreenHeightS = Screen.height;

            // Aspects within 0.01 of 0.5625 need no change. For example, an aspect of 0.75 selects
            // CalcWidth and 0.5 selects CalcHeight.
            if (Math.Abs((9f / 16f) - Config.CurrentAspect) < 0.01f)
            {
                Config.SizeType = SizeType.None;
            }
            else if ((9f / 16f) < Config.CurrentAspect)
            {
                Config.SizeType = SizeType.CalcWidth;
            }
            else
            {
                Config.SizeType = SizeType.CalcHeight;
            }

            Config.IsCalcSize = true;
        }

        if (IsSetSize)
        {
            var rectTransform = GetComponent<RectTransform>();
            var sizeDelta = rectTransform.sizeDelta;
            switch (Config.SizeType)
            {
                case SizeType.None:
                    break;
                case SizeType.CalcWidth:
                    // CalcWidth multiplies the width by SizeFactor, and CalcHeight divides the
                    // height by it; the other axis is kept.
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x * Config.SizeFactor, sizeDelta.y);
                    break;
                case SizeType.CalcHeight:
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y / Config.SizeFactor);
                    break;
                default:
                    break;
            }
        }

        // This branch does not move the object. It only writes the shared
        // Config.LocalPositionAspect, which depends solely on SizeType and SizeFactor.
        if (IsSetLocalPosition)
        {
            switch (Config.SizeType)
            {
                case SizeType.None:
                    Config.LocalPositionAspect = Vector2.one;
                    break;
                case SizeType.CalcWidth:
                    Config.LocalPositionAspect = new Vector2(1, 1 / Config.SizeFactor);
                    break;
                case SizeType.CalcHeight:
                    Config.LocalPositionAspect = new Vector2(1 / Config.SizeFactor, 1);
                    break;
                default:
                    break;
            }
        }

        if (IsSetAnchoredPosition)
        {
            var rectTransform = GetComponent<RectTransform>();
            var anchoredPosition = rectTransform.anchoredPosition;
            switch (Config.SizeType)
            {
                case SizeType.None:
                    break;
                case SizeType.CalcWidth:
                    rectTransform.anchoredPosition = new Vector2(anchoredPosition.x * Config.SizeFactor, anchoredPosition.y);
                    break;
                case SizeType.CalcHeight:
                    rectTransform.anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y / Config.SizeFactor);
                    break;
                default:
                    break;
            }
        }

        // OnlyHeight acts only for CalcHeight and OnlyWidth only for CalcWidth. LocalScale is
        // recorded even when the scale is unchanged.
        switch (SetScaleType)
        {
            case SetScaleType.All:
                var localScalePre = transform.localScale;
                switch (Config.SizeType)
                {
                    case SizeType.None:
                        break;
                    case SizeType.CalcWidth:
                        transform.localScale = new Vector3(localScalePre.x * Config.ScaleFactor, localScalePre.y, localScalePre.z);
                        break;
                    case SizeType.CalcHeight:
                        transform.localScale = new Vector3(localScalePre.x, localScalePre.y / Config.ScaleFactor, localScalePre.z);
                        break;
                    default:
                        break;
                }

                LocalScale = transform.localScale;
                break;
            case SetScaleType.OnlyHeight:
                var localScalePre2 = transform.localScale;
                switch (Config.SizeType)
                {
                    case SizeType.None:
                        break;
                    case SizeType.CalcWidth:
                        break;
                    case SizeType.CalcHeight:
                        transform.localScale = new Vector3(localScalePre2.x, localScalePre2.y / Config.ScaleFactor, localScalePre2.z);
                        break;
                    default:
                        break;
                }

                LocalScale = transform.localScale;
                break;
            case SetScaleType.OnlyWidth:
                var localScalePre3 = transform.localScale;
                switch (Config.SizeType)
                {
                    case SizeType.None:
                        break;
                    case SizeType.CalcWidth:
                        transform.localScale = new Vector3(localScalePre3.x * Config.ScaleFactor, localScalePre3.y, localScalePre3.z);
                        break;
                    case SizeType.CalcHeight:
                        break;
                    default:
                        break;
                }

                LocalScale = transform.localScale;
                break;
            default:
                break;
        }

        // For CalcHeight, x and y are both divided by ScaleFactor. This runs after the
        // SetScaleType step, so the two scalings combine.
        if (IsSetWith3DObject)
        {
            var localScalePre = transform.localScale;
            switch (Config.SizeType)
            {
                case SizeType.None:
                    break;
                case SizeType.CalcWidth:
                    break;
                case SizeType.CalcHeight:
                    transform.localScale = new Vector3(localScalePre.x / Config.ScaleFactor, localScalePre.y / Config.ScaleFactor, localScalePre.z);
                    break;
                default:
                    break;
            }

            LocalScale = transform.localScale;
        }
    }
}
