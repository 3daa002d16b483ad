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
        // A fade still running from an earlier call is killed before alpha is reset.
        GroupControl.DOKill();
        GroupControl.alpha = 1;
        // After a 0.3 s hold the notice fades out over 1 s, then is deactivated.
        GroupControl.DOFade(0, 1).SetDelay(0.3f).OnComplete(() =>
        {
            GroupControl.alpha = 0;
            Item.gameObject.SetActive(false);
        });
    }

}
