/*
 * A button that turns screen auto-rotation off and on. It is shown only when the saved orientation
 * setting is 0. Each Show resets it to unlocked.
 */
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

public class ScreenLockIcon : MonoBehaviour
{
    public Image LockImage;
    /// <summary>
    /// Index 0 is the unlocked icon and index 1 the locked one.
    /// </summary>
    public Sprite[] LockSprites;

    [HideInInspector]
    public RectTransform rect;

    bool isLocked;

    public void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public void Start()
    {
        Show(CommonSetting.Instance.ScreenOrientation == 0);
    }

    public void Show(bool show)
    {
        isLocked = false;
        UpdateIcon();
        gameObject.SetActive(show);
    }

    void UpdateIcon()
    {
        LockImage.sprite = isLocked ? LockSprites[1] : LockSprites[0];
    }

    public void OnClicked()
    {
        isLocked = !isLocked;
        UpdateIcon();
        // Locking turns rotation off, and unlocking turns it back on.
        DeviceChange.ScreenAutoRotateSetting(!isLocked, isLocked);

        // Only a lock is tracked, and only when the tracker instance exists.
        if (isLocked && AppsFlyerScript.Init != null) AppsFlyerScript.Init.TrackScreenChange();
    }
}
