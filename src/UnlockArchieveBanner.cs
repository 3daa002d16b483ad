/*
 * Slides a banner for one unlocked achievement onto the screen and holds it. It then shrinks the
 * banner into the settings button, destroys it, and clears the unlock and popup flags. Init should
 * be called right after instantiation, so the badge and index are set before Start begins the
 * animation. Clicking the banner instead opens the achievement panel scrolled to that badge and
 * destroys the banner at once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Assets.Scripts.Component.Page;
using UnityEngine.UI;
using System.Collections.Generic;


public class UnlockArchieveBanner : MonoBehaviour
{
    public Image ArchieveBadge;
    private int archieveIndex;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Show());
    }


    public void Init(int index)
    {
        archieveIndex = index;
        ArchieveBadge.sprite = ArchieveManager.Instance.GetBadgeImage(index);
    }

    public IEnumerator Show()
    {
        transform.localScale = new Vector3(1,1,1);
        // Starts off to the right, at x 1400 when the screen is wider than tall and at 900
        // otherwise; on a long portrait screen it is also raised by 50.
        transform.localPosition = new Vector3(Screen.width > Screen.height ? 1400 : 900,transform.localPosition.y,0);
        if (DeviceChange.orientation <= 2 && NewGamePage.Instance.IsLongScreen)  //竖屏
        {
            transform.localPosition = new Vector3(Screen.width > Screen.height ? 1400 : 900, transform.localPosition.y + 50, 0);
        }
        // The slide-in uses scaled time, unlike the exit tweens, which ignore Time.timeScale.
        transform.DOLocalMoveX(0, 0.8f).SetDelay(0.5f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(3.5f);
        
        transform.DOScale(new Vector3(0.1f,0.1f,0.1f), 0.8f).SetEase(Ease.InBack).SetUpdate(true);

        transform.DOMove(NewGamePage.Instance.btnSettingTrans.position, 0.8f).SetEase(Ease.InBack).SetUpdate(true)
            .OnComplete(() =>
            {
               NewGamePage.Instance.RefreshSettingRedPoint();
                Destroy(gameObject);

                ArchieveManager.Instance.UnlockProcess = false;
                PopupManager.Instance.IsPopupPanel = false;
            });
    }

    public void ClickBanner()
    {
        GameObject achievementPanel = Instantiate(Resources.Load("Prefabs/AchievementPanel")) as GameObject;
        if (achievementPanel != null) {
            achievementPanel.GetComponent<AchievementPanel>().ShowWithIndex(archieveIndex);
        }
        // Kills the tweens without completing them, so the exit's OnComplete does not run; the
        // popup flag is cleared below instead.
        transform.DOKill(false);
        ArchieveManager.Instance.ClickShowArchievePanel();
        PopupManager.Instance.IsPopupPanel = false;
        Destroy(gameObject);
       
    }
}
