/*
 * Keeps a single scene-surviving component that tracks the screen orientation as an int in the
 * static orientation field and raises OnOrientationChange when it changes. The mode comes from
 * CommonSetting.Instance.ScreenOrientation: 0 follows the device, 1 locks portrait and stores 1,
 * and other values lock landscape and store 3, using Unity's enum numbers where 1 and 2 are
 * portrait and 3 and 4 are landscape. The static setup methods set Unity's autorotate flags and
 * the checkScreen switch. Changes are then noticed by the layout callback once startCheck is set,
 * or by the polling coroutine while checkScreen and isAlive stay true.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using System;
using System.Collections;

public class DeviceChange : UIBehaviour
{
    public static DeviceChange Instance;
    public static int orientation;

    public static event Action OnOrientationChange;

    public static float CheckDelay = 0.3f;
    static bool isAlive = true;
    public static bool startCheck = false;
    private static bool checkScreen = true;
    private int currentOrientation = 0;
    /// <summary>
    /// The first instance becomes the singleton and keeps its parent across scene loads; any later
    /// copy destroys its own GameObject.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(transform.parent);
        }
        else if (Instance != this)
            Destroy(this.gameObject);
    }

    protected override void Start()
    {
        base.Start();
        isAlive = true;
        // Seeds the tracked value so the first comparison has a baseline.
        orientation = (int)Screen.orientation;
    }

    protected override void OnRectTransformDimensionsChange()
    {
        // Layout changes are ignored until other code sets startCheck.
        if (!startCheck)
            return;
        Debug.Log("OnRectTransformDimensionsChange >>> Screen.orientation: " + Screen.orientation);
        switch (Screen.orientation)
        {
            case ScreenOrientation.AutoRotation:
            case ScreenOrientation.Unknown:
                break;
            default:
                // A ScreenOrientation setting outside 0 to 2 leaves currentOrientation at its last
                // value, so no change is reported.
                if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation == 0)
                    currentOrientation = (int)Screen.orientation;
                else if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation == 1)
                    currentOrientation = 1;
                else if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation == 2)
                    currentOrientation = 3;

                // The event and the TrackScreenChange call run only when the mapped value differs,
                // for example a stored 1 and a device turned to 4 in mode 0.
                if (currentOrientation != orientation)
                {
                    orientation = currentOrientation;
                    if (OnOrientationChange != null)
                        OnOrientationChange();
                    AppsFlyerScript.Init.TrackScreenChange();
                }
                break;
        }
        base.OnRectTransformDimensionsChange();
    }

    /// <summary>
    /// Polls every CheckDelay seconds until OnDestroy clears isAlive. It reports only a switch
    /// between the portrait group (2 or less) and the landscape group (3 or more), so going from 1
    /// to 2 or from 3 to 4 leaves the tracked value unchanged.
    /// </summary>
    IEnumerator CheckForChange()
    {
        while (isAlive)
        {
            if (checkScreen)
            {
                switch (Screen.orientation)
                {
                    case ScreenOrientation.AutoRotation:
                    case ScreenOrientation.Unknown:
                        break;
                    default:
                        int i = (int)Screen.orientation;

                        if (orientation <= 2 && i >= 3 || orientation >= 3 && i <= 2)
                        {
                            Debug.Log(Screen.orientation);
                            orientation = i;
                            if (OnOrientationChange != null)
                                OnOrientationChange();
                        }
                        break;
                }
                
            }

            yield return new WaitForSeconds(CheckDelay);
        }
    }
    

    public static void InitScreenSetting()
    {
        if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation == 0)
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            ScreenAutoRotateSetting(true);
        }
        else if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation == 1)
        {
            // Turning off checkScreen stops the coroutine from reporting, since the locked modes
            // set orientation directly.
            checkScreen = false;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            if ((Screen.orientation != ScreenOrientation.Portrait) && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
            {
                Screen.orientation = ScreenOrientation.Portrait;
            }
            // The event fires on every call in a locked mode, even if the value was already 1.
            orientation = 1;
            if (OnOrientationChange != null)
                OnOrientationChange();
        }
        else
        {
            checkScreen = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            if ((Screen.orientation != ScreenOrientation.Landscape) 
                && Screen.orientation != ScreenOrientation.Landscape
                && Screen.orientation != ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.Landscape;
            }
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;

            orientation = 3;
            if (OnOrientationChange != null)
                OnOrientationChange();
        }
    }

    /// <summary>
    /// Sets the same autorotate flags as InitScreenSetting, but leaves checkScreen and the tracked
    /// value alone and raises no event; the AutoRotation request lets the device pick any allowed
    /// orientation.
    /// </summary>
    public static void InitAutoRotate()
    {
        if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation == 0)
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            ScreenAutoRotateSetting(true);
        }
        else if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation == 1)
        {
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.orientation = ScreenOrientation.AutoRotation;
            
        }
        else
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }
    }

    /// <summary>
    /// Acts only in mode 0. With all set, it allows every orientation and resumes polling;
    /// otherwise it pauses polling and keeps only the group the tracked value is in, and lockAll
    /// also turns that group off.
    /// </summary>
    public static void ScreenAutoRotateSetting(bool all, bool lockAll = false)
    {
        if (Assets.Scripts.Data.CommonSetting.Instance.ScreenOrientation != 0)
            return;
        Screen.orientation = ScreenOrientation.AutoRotation;
        if (all)
        {
            checkScreen = true;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
        }
        else
        {
            checkScreen = false;
            // The tracked orientation is read, as Screen.orientation can now answer the auto value;
            // Unknown (0) also takes the portrait branch.
            if (orientation <= (int)ScreenOrientation.PortraitUpsideDown)
            {
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = !lockAll;
                Screen.autorotateToPortraitUpsideDown = !lockAll;
            }
            else
            {
                Screen.autorotateToLandscapeLeft = !lockAll;
                Screen.autorotateToLandscapeRight = !lockAll;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
            }
        }
    }
    /// <summary>
    /// Raises the event without changing orientation, so listeners can refresh with the current
    /// value.
    /// </summary>
    public void TestForChange()
    {
        if (OnOrientationChange != null)
            OnOrientationChange();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // isAlive is static, so clearing it ends the polling loop wherever it runs.
        isAlive = false;
    }
}
