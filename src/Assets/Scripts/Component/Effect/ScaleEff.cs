/*
 * Pulses an object's x and y scale back and forth between MinScale and MaxScale at ScaleSpeed
 * units per second, leaving z untouched. Init sets the range and speed and switches the effect on
 * or off. Update does nothing until IsEnable is true and any positive delay has run down. After
 * that it grows the scale while state is 1 and shrinks it while state is −1.
 */
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    public class ScaleEff : MonoBehaviour
    {
        // Use this for initialization
        private float delay = 0;
        public float MaxScale = 1.05f;
        public float MinScale = 0.9f;
        public float ScaleSpeed = 0.2f;
        public bool IsEnable = false;
        private int state = 1;

        public void Init(float _maxScale, float _minScale, float _speedScale, bool _enable)
        {
            MaxScale = _maxScale;
            MinScale = _minScale;
            ScaleSpeed = _speedScale;
            // Sets both the component's enabled flag and IsEnable, which Update checks.
            enabled = _enable;
            IsEnable = _enable;
        }

        // Update is called once per frame
        void Update()
        {
            if (!IsEnable)
            {
                return;
            }
            if (delay > 0)
            {
                delay -= Time.deltaTime;
                return;
            }

            if (state == 1)
            {
                // Only x is tested, and y takes the same steps, so y keeps its offset from x. The
                // last step can overshoot: at x = 1.04, with speed 0.2 and a 0.1 s frame, x
                // reaches 1.06, and the next frame flips state to shrinking.
                if (gameObject.transform.localScale.x < MaxScale)
                {
                    gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + ScaleSpeed * Time.deltaTime, gameObject.transform.localScale.y + ScaleSpeed * Time.deltaTime, gameObject.transform.localScale.z);
                }
                else
                {
                    state = -state;
                }
            }
            else if (state == -1)
            {
                if (gameObject.transform.localScale.x > MinScale)
                {
                    gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - ScaleSpeed * Time.deltaTime, gameObject.transform.localScale.y - ScaleSpeed * Time.deltaTime, gameObject.transform.localScale.z);
                }
                else
                {
                    state = -state;
                }
            }

        }

    }
}
