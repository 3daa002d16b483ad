/*
 * Repeats a short wobble by having Update alternate between waiting and acting. State −1 picks the
 * wait and moves to state 0. The wait is 3 seconds when DelayMin equals DelayMax, and otherwise a
 * random value between them. Once the wait runs out, state 0 snaps the scale to ScaleIntial on all
 * axes, optionally tips the z rotation to −20 degrees and back, and returns to −1.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    public class ShakeEff : MonoBehaviour
    {
        // Use this for initialization
        private float delay = 0;
        private int state = -1;

        public float DelayMin = 4;
        public float DelayMax = 6;
        public float ScaleIntial = 1;
        public float ScaleTar = 1;
        public bool IsRotate = true;

        void Start()
        {

        }

        public void Intial()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (delay > 0)
            {
                delay -= Time.deltaTime;
                return;
            }

            switch (state)
            {
                case -1:
                    state = 0;
                    delay = 3;
                    if (DelayMin != DelayMax)
                    {
                        delay = Random.Range(DelayMin, DelayMax);
                    }
                    break;
                case 0:
                    transform.localScale = new Vector3(ScaleIntial, ScaleIntial, ScaleIntial);
                    if(IsRotate)
                    {
                        // The return tween is delayed by the first tween's 0.2 s length, so the
                        // two run back to back over 0.4 s in total.
                        transform.DOLocalRotate(new Vector3(0, 0, -20), 0.2f);
                        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).SetDelay(0.2f) ;
                    }
                    state = -1;
                    delay = 0;
                    break;
                default:
                    state = -1;
                    delay = 0;
                    break;
            }
        }
    }
}
