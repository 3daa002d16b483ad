/*
 * Tells a single click from a double click. The first OnBtnClick arms a countdown of
 * CheckDoubleTime seconds, and a second click while it runs raises OnBgDoubleClick. Update disarms
 * the countdown once it ends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Component.Element

{
    public class DoubleClickButton : MonoBehaviour
    {
        public float CheckDoubleTime = 0.3f;
        float delayTime = 0.3f;
        bool clickReady = false;
        public System.Action OnBgDoubleClick;

        System.Action<Vector3> OnClick;

        public void OnBtnClick()
        {
            // Every click, single or double, first calls Hide on the MoreGamePanel instance if one
            // exists.
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }
            if (!clickReady)
            {
                clickReady = true;
                delayTime = CheckDoubleTime;
            }
            else
            {
                clickReady = false;
                // Example: with 0.3 s, a second click 0.2 s after the first finds 0.1 s left and
                // fires the double click.
                if (delayTime > 0)
                {
                    OnDoubleClicked();
                }
            }
        }

        void OnClicked()
        {
        }

        void OnDoubleClicked()
        {
            if (!enabled)
            {
                return;
            }

            if (OnBgDoubleClick != null)
            {
                OnBgDoubleClick();
            }
        }

        void Update()
        {
            delayTime -= Time.deltaTime;
            if (clickReady && delayTime <= 0)
            {
                OnClicked();
                clickReady = false;
            }
        }
    }
}
