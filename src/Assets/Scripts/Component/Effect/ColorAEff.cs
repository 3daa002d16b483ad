/*
 * Makes TargetImage's alpha rise and fall between MinScale and MaxScale at ScaleSpeed per second
 * while the component is enabled. Despite the names, only the color's alpha changes. Init sets all
 * three values and switches the component on or off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Component.Effect
{
    public class ColorAEff : MonoBehaviour
    {
        /// <summary>
        /// 1 while the alpha rises and -1 while it falls; reaching either bound flips the sign.
        /// </summary>
        private int state = 1;
        float delay = 0;
        [Range(0f,1f)]
        public float MaxScale = 1.05f;
        [Range(0f, 1f)]
        public float MinScale = 0.9f;
        public float ScaleSpeed = 0.2f;
        public Image TargetImage;

        public void Init(float _maxScale, float _minScale, float _speedScale ,bool _enable)
        {
            this.MaxScale = _maxScale;
            this.MinScale = _minScale;
            this.ScaleSpeed = _speedScale;
            this.enabled = _enable;
        }

        void Update()
        {

            if (delay > 0) { delay -= Time.deltaTime; return; }
            if (state == 1)
            {
                if (TargetImage.color.a < MaxScale)
                {
                    // ScaleSpeed is alpha per second; for example, 0.2 takes five seconds from 0 to 1.
                    TargetImage.color = new Color(TargetImage.color.r, TargetImage.color.g, TargetImage.color.b, TargetImage.color.a+ ScaleSpeed * Time.deltaTime);
                }
                else
                {
                    // The flip happens on the frame after the bound is reached, so the alpha can
                    // pass MaxScale or MinScale by up to one frame's step.
                    state =-state;
                }
            }
            else if (state == -1)
            {
                if (TargetImage.color.a > MinScale)
                {
                    TargetImage.color = new Color(TargetImage.color.r, TargetImage.color.g, TargetImage.color.b, TargetImage.color.a - ScaleSpeed * Time.deltaTime);
                }
                else
                {
                   state = -state;
                }
            }
        }

    }
}
