/*
 * Shares a text line plus the app's store link through the Android share chooser, then turns the
 * end of a share into game feedback. NativeShare raises a pending flag before opening the chooser.
 * A later CheckShareStatus call clears that flag and invokes onShareSuccess, which Start points at
 * OnShareSuccessed on the shared Instance. That handler shows the notice panel and, half a second
 * later, advances the Share task on the world map. Start must run before CheckShareStatus, because
 * the delegate is invoked there without a null test.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;
using System.IO;
public class PELDEFENNativeShare : MonoBehaviour
{
    public string ShareDefaultText = "What a fun solitaire game!";
    public Texture2D QrCodeTexture;
    public delegate void OnShareSuccess(string platform);
    public OnShareSuccess onShareSuccess;
    public delegate void OnShareCancel(string platform);
    public OnShareCancel onShareCancel;
    public ShareNoticePanel SharePanelMng;
    /// <summary>
    /// NativeShare sets this flag and CheckShareStatus clears it, so each chooser launch yields at
    /// most one success report.
    /// </summary>
    private bool isShareStatus = false;
    private static AndroidJavaObject _androidNativeToast;
    private static AndroidJavaObject _activityContext;
    /// <summary>
    /// Returns the cached component, else the first one found in the scene, else a fresh component
    /// on a new GameObject named after the type's full name.
    /// </summary>
    public static PELDEFENNativeShare Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PELDEFENNativeShare)) as PELDEFENNativeShare;
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<PELDEFENNativeShare>();
                    _instance.gameObject.name = _instance.GetType().FullName;
                }
            }

            return _instance;
        }
    }

    public void Start()
    {
        // Assigns through Instance, so when several components exist the delegates land on the
        // cached one, which need not be this one.
        Instance.onShareSuccess = OnShareSuccessed;
        Instance.onShareCancel = OnShareCanceled;
    }

    public void NativeShare(string text, Texture2D texture = null)
    {
        Debug.Log("NativeShare");
        isShareStatus = true;    //标记处于分享状态
        AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaClass IntentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject type = new AndroidJavaObject("java.lang.String", "text/plain");
        // The shared text is the given text, a space, then the store details URL for
        // Application.identifier.
        AndroidJavaObject targetText = new AndroidJavaObject("java.lang.String", text + " https://play.google.com/store/apps/details?id=" + Application.identifier);
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", IntentClass.GetStatic<AndroidJavaObject>("ACTION_SEND"));
        intent.Call<AndroidJavaObject>("putExtra", IntentClass.GetStatic<AndroidJavaObject>("EXTRA_TEXT"), targetText);
        intent.Call<AndroidJavaObject>("setType", type);
        // createChooser wraps the send intent so the user picks the target app under the given
        // title.
        AndroidJavaObject chooser = IntentClass.CallStatic<AndroidJavaObject>("createChooser", intent, "Share Solitaire Classic to: ");
        currentActivity.Call("startActivity", chooser);
        // The Java objects are released once the chooser has started.
        chooser.Dispose();
        intent.Dispose();
        targetText.Dispose();
        type.Dispose();
        currentActivity.Dispose();
        Uri.Dispose();
        IntentClass.Dispose();
        UnityPlayerClass.Dispose();
    }

    public void CheckShareStatus()
    {
        if (isShareStatus)
        {
            isShareStatus = false;
            // The platform passed is the fixed string androidFakeSuccess, since the chooser hands
            // no result back here.
            onShareSuccess("androidFakeSuccess");
        }
    }

    public void AndroidNativeShare(string shareInfo)
    {
        using (AndroidJavaClass plugin = new AndroidJavaClass("com.xystest.mytoastlib.Unity2Android"))
        {
            //call the java function
            bool isPlay = plugin.CallStatic<bool>("showToast", new object[] { shareInfo });
            // The boolean returned by the Java showToast call is only logged.
            Debug.Log(isPlay);
        }
    }
    public void CheckAndroidCallbackMessage(string resultCode)
    {
        Debug.Log("check share result Code: " + resultCode);
    }
    public void AndroidSuccessCallbackMessage(string resultCode)
    {
        Debug.Log("Share Success: " + resultCode);
    }
    public void AndroidFailCallbackMessage(string resultCode)
    {
        Debug.Log("Share Failed: " + resultCode);
    }

    //Write Texture2d into  file
    private void WriteQrcode2File(Texture2D tex)
    {
        byte[] texbytes = tex.EncodeToPNG();
        // Overwrites any existing QRcode.png under persistentDataPath with the PNG encoding of the
        // texture.
        File.WriteAllBytes(Application.persistentDataPath + "/QRcode.png", texbytes);
    }
    private void OnNativeShareSuccess(string result)
    {
        Debug.Log("success: " + result);
        // These forwarders test for null, so they can run before Start has wired the handlers.
        if (onShareSuccess != null)
            onShareSuccess(result);
    }
    private void OnNativeShareCancel(string result)
    {
        Debug.Log("cancel: " + result);
        if (onShareCancel != null)
            onShareCancel(result);
    }

    //对外接口
    public void ShareWithNative(string shareTitle)
    {
        if (string.IsNullOrEmpty(shareTitle))
            shareTitle = ShareDefaultText;

        NativeShare(shareTitle, QrCodeTexture);
    }

    private void OnShareSuccessed(string platform)
    {
        Debug.Log("share success!");
        SharePanelMng.Show(true);
        StartCoroutine(DelayUpdateTask());//等待出分享面板
    }
    private void OnShareCanceled(string platform)
    {
        Debug.Log("share canceled!");
        // Cancel shows the same panel with false and leaves task progress untouched.
        SharePanelMng.Show(false);
    }
    private static PELDEFENNativeShare _instance = null;


    public IEnumerator DelayUpdateTask()
    {
        // WaitForSeconds uses scaled time, so the task update stalls while Time.timeScale is zero.
        yield return new WaitForSeconds(0.5f);
        //更新task数据
        WorldmapManager.Instance.UpdateTaskProcess(TaskType.Share);
    }

    IEnumerator TakeScreenshot()
    {
        // Waiting for the end of the frame lets rendering finish, so ReadPixels captures the
        // completed frame.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        PELDEFENNativeShare.Instance.NativeShare(ShareDefaultText, tex);
        // The texture is destroyed as soon as NativeShare returns, so nothing may keep it past
        // that call.
        Destroy(tex);
    }
}
