using DG.Tweening;
using Language;
using UnityEngine;
using UnityEngine.UI;

public class ShareNoticePanel : MonoBehaviour
{
    public Text ShareStatusText;

    public CanvasGroup GroupControl;

    public GameObject Item;

    public void Show(bool success)
    {
        Item.gameObject.SetActive(true);
        ShareStatusText.text = LanguageService.Instance.GetFromFile("UI", success ? "StyleSetting.ShareSuccess" : "StyleSetting.ShareFailed", string.Empty);
        GroupControl.alpha = 1;
        // After a 0.3 s hold the notice fades out over 1 s, then is deactivated. A new call resets
        // alpha, but it does not kill the fade already running.
        GroupControl.DOFade(0, 1).SetDelay(0.3f).OnComplete(() =>
        {
            GroupControl.alpha = 0;
            Item.gameObject.SetActive(false);
        });
    }

}
