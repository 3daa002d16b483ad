/*
 * Runs the lose screen of a card game. Show stretches the panel over its parent, plays the "lost"
 * sound, moves the ad banner to the bottom and registers a back-key handler; Hide removes that
 * handler and moves the banner back to the top. Each button handler calls Hide and then replays
 * the same deal, starts a new one, or returns to the board. The game's state lives in the shared
 * GameData and PlayerData singletons, which the handlers change before asking NewGamePage to start
 * a game.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using GoogleMobileAds.Api;
using UnityEngine;

public class GameOverPanel : MonoBehaviour
{
    public static GameOverPanel Instance;

    public ScaleEffect ScaleEffect;

    RectTransform rect;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }
        // A zero anchored position and zero offsets make the rect cover its anchors exactly,
        // undoing any earlier move or resize.
        rect.anchoredPosition3D = new Vector3(0, 0);
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        transform.localScale = Vector3.one;
        GameData.Instance.IsContinue = false;
        ADController.Init.LoadLevelCheck(false, AdPosition.Bottom);

        GameRoot.Instance.PlayOneShot("lost");
        // The scale-in plays only when the panel was inactive, so calling Show again while it is
        // visible does not restart the animation.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            this.ScaleEffect.StartEffect();
        }
        BackKeyManager.Init.ReceiveDelegateArgsFunc("GameOverPanel", OnBackKeyPressed, false);
    }

    bool OnBackKeyPressed(string key)
    {
        Hide();

        return false;
    }



    public void Hide()
    {
        gameObject.SetActive(false);
        BackKeyManager.Init.RescindDelegate("GameOverPanel");
        ADController.Init.LoadLevelCheck(CommonSetting.Instance.ShowBanner, AdPosition.Top);
    }

    public void OnReStartRelease()
    {
        // The loss is reported before any reset, while GameData.state still describes the lost
        // game.
        GameEventManager.CheckOnGameLose(GameData.Instance.state);
        PlayButtonClickSound();
        
        Hide();
        GameData.Instance.IsContinue = false;
        // Keeps the current draw mode, so a one-card game restarts as one-card even if the
        // settings have changed.
        GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        GameData.Instance.Intial();
        GameData.Instance.IsRestart = true;
        NewGamePage.Instance.StartGame(true);
    }

    public void OnNewGameRelease()
    {
        GameEventManager.CheckOnGameLose(GameData.Instance.state);
        Hide();
        // Only the streak for the mode the game started in is cleared; a value other than 1 or 3
        // clears neither streak.
        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardWinStreak = 0;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardWinStreak = 0;
        }

        if (GameData.Instance.WinningDeal || GameData.Instance.DailyChallenge)
        {
            NewGamePage.Instance.StartWinDealGame(true);
        }
        else
        {
            if (GameData.Instance.IsContinue)
            {
                GameData.Instance.IsContinue = false;
            }
            // A new deal reads the settings again: Draw3 true gives cardMode 3, and false gives 1.
            GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
            GameData.Instance.cardMode = (CommonSetting.Instance.Draw3 ? 3 : 1);
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
            GameData.Instance.Intial();
            NewGamePage.Instance.ClearReplayStatus();
            NewGamePage.Instance.StartGame(true);
        }
    }
    /// <summary>
    /// Leaves the game state untouched and only closes the panel.
    /// </summary>
    public void OnContinueAndTryUndosRelease()
    {
        PlayButtonClickSound();
        Hide();
    }

    private void PlayButtonClickSound()
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
    }
}
