/*
 * Collects helpers for a Unity UI game: button sprite swapping, vector math, animator state
 * checks, real-time waits, frame-time capping, sprite creation, UI raycast hit tests, MD5 hashing,
 * clock formatting, screen aspect checks and date conversion to and from an eight-digit
 * year-month-day number. Instance members are reached through the lazily created Init singleton,
 * while the time, screen and date helpers are static. GetDayinfo and GetDateTime are inverses: the
 * string one returns is the input the other parses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameHelper
{
    /// <summary>
    ///     初始化
    /// </summary>
    private static GameHelper init;

    /// <summary>
    /// The private constructor leaves Init as the only way to get an instance.
    /// </summary>
    private GameHelper()
    {
    }

    /// <summary>
    ///     获取GameHelper单实例
    /// </summary>
    /// <value>
    ///     返回GameHelper的单实例。
    /// </value>
    public static GameHelper Init
    {
        get
        {
            // The instance is created on first read and reused afterwards.
            if(init == null)
                init = new GameHelper();
            return init;
        }
    }

    public SpriteState GetPressedSprite(Sprite sprite)
    {
        // Only pressedSprite is set; the highlighted, selected and disabled sprites are left
        // empty.
        var sprite_state = new SpriteState();
        sprite_state.pressedSprite = sprite;
        return sprite_state;
    }

    public void SetToggleButton(Button btn,Sprite nor,Sprite nor_on,Sprite prs,Sprite prs_on,bool isopen)
    {
        // When isopen is true the button shows nor, with nor_on while pressed; otherwise it shows
        // prs with prs_on, and the whole SpriteState is replaced each time.
        if(isopen)
        {
            btn.image.sprite = nor;
            btn.spriteState  = GetPressedSprite(nor_on);
        }else
        {
            btn.image.sprite = prs;
            btn.spriteState = GetPressedSprite(prs_on);
        }
    }

    public bool IsValid(GameObject go)
    {
        // activeSelf checks only the object's own flag, so a child of an inactive parent still
        // counts as valid.
        return null != go && go.activeSelf;
    }

    public Vector3 VectorMultiply(Vector3 orig, Vector3 factor)
    {
        return new Vector3(orig.x * factor.x, orig.y * factor.y, orig.z * factor.z);
    }

    public Vector2 ToVector2(Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    /// <summary>
    ///     限制数值
    /// </summary>
    /// <param name="value1">值</param>
    /// <param name="min">最小值</param>
    /// <param name="max">最大值</param>
    /// <returns>限制到最小值和最大值之间</returns>
    public Vector2 Clamp(Vector2 value1, Vector2 min, Vector2 max)
    {
        var result = new Vector2();
        var x = value1.x;
        x = x > max.x ? max.x : x;
        // The min test runs after the max test, so if min exceeds max on an axis the result is
        // min; x=5 with min.x=0 and max.x=3 gives 3.
        x = x < min.x ? min.x : x;

        var y = value1.y;
        y = y > max.y ? max.y : y;
        y = y < min.y ? min.y : y;

        result.x = x;
        result.y = y;

        return result;
    }

    public bool IsLastFrame(string stateName, Animator am, int count = 1)
    {
        // Only layer 0 is inspected; the integer part of normalizedTime counts completed loops, so
        // count=1 becomes true once the first full pass ends and stays true while the state runs.
        var stateInfo = am.GetCurrentAnimatorStateInfo(0);
        return stateInfo.IsName(stateName) && stateInfo.normalizedTime >= count;
    }

    public bool IsAnimatorClip(string stateName, Animator am)
    {
        var stateInfo = am.GetCurrentAnimatorStateInfo(0);
        return stateInfo.IsName(stateName);
    }

    /// <summary>
    ///     真实时间的等待
    /// </summary>
    /// <param name="time">等待的时间</param>
    /// <returns></returns>
    public IEnumerator WaitForRealSeconds(float time)
    {
        // realtimeSinceStartup ignores Time.timeScale, so the wait still ends while the game runs
        // at zero time scale; it polls once per frame and can overrun by up to a frame.
        var start = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup < start + time)
            yield return null;
    }

    public float UnscaleDeltaTime(float factor=0.05f)
    {
        // Caps the unscaled frame time, so a 0.2 s hitch returns 0.05 with the default factor.
        if(Time.unscaledDeltaTime > factor)
            return factor;

        return Time.unscaledDeltaTime;
    }

    public Sprite CreateSprite(Texture2D texture)
    {
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public Sprite CreateSprite(Object obj)
    {
        // An object that is not a Texture2D becomes null here, and reading its width in the other
        // overload then throws.
        return CreateSprite(obj as Texture2D);
    }

    public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        //射线投射检测，UGUI函数 参照http://www.unifycommunity.com/wiki/index.php?title=RaycastingCanvas3D
        var eventData = new PointerEventData(EventSystem.current);
        eventData.position = screenPosition;
        // Needs a GraphicRaycaster on the canvas's own GameObject; only that canvas's graphics are
        // tested, and any hit counts.
        var graphicRay = canvas.gameObject.GetComponent<GraphicRaycaster>();
        var results = new List<RaycastResult>();
        graphicRay.Raycast(eventData, results);

        return results.Count > 0;
    }

    /// <summary>
    ///     计算要保存或读取的数据的MD5校验值
    /// </summary>
    /// <param name="bytesToSave">消息内容</param>
    /// <returns></returns>
    public byte[] GetMD5(byte[] bytesToSave)
    {
        var md5 = MD5.Create();
        // Returns the 16-byte MD5 digest of the whole input.
        var bytesMD5 = md5.ComputeHash(bytesToSave);

        return bytesMD5;
    }

    #region  计算游戏时间
    /// <summary>
    /// 根据时间，计算时间差距
    /// </summary>
    /// <param name="totalTime">总时间</param>
    /// <param name="showHour">是否显示小时</param>
    /// <returns>格式化的字符串</returns>
    public static string CalculateTime(float totalTime, bool showHour = true)
    {
        int leftHour = 0;
        int leftMin = 0;
        int leftSec = 0;
        var timeH = string.Empty;
        var timeM = string.Empty;
        var timeS = string.Empty;

        // Example: 3725.6 gives 1 hour, leaving 125.6, then 2 minutes, leaving 5.6, which
        // truncates to 5 seconds, so "01:02:05".
        if(totalTime >= 3600)
        {
            leftHour = (int)(totalTime / 3600f);
            totalTime = totalTime - leftHour * 3600;
        }
        if(totalTime >= 60)
        {
            leftMin = (int)(totalTime / 60f);
            totalTime = totalTime - leftMin * 60;
        }

        leftSec = (int)totalTime;
        #region 格式化时间

        timeH = (leftHour).ToString("D2");
        timeM = leftMin.ToString("D2");
        timeS = leftSec.ToString("D2");

        #endregion

        // The hour field appears when showHour is true or there is at least one hour; with
        // showHour false, 125 seconds gives "02:05".
        if(showHour || leftHour > 0)
            return string.Format("{0}:{1}:{2}", timeH, timeM, timeS);

        return string.Format("{0}:{1}", timeM, timeS);
    }
    #endregion


    #region 长短屏的判定
    /// <summary>
    /// 获取屏幕缩放比
    /// </summary>
    public static float GetScreenRatio()
    {
        // Divides the long side by the short side, so the ratio is at least 1 in either
        // orientation; 2340 by 1080 gives about 2.17, a long screen.
        if(Screen.width <= Screen.height)
            return (float)Screen.height / Screen.width;
        else
            return (float)Screen.width / Screen.height;
    }

    public static bool CheckLongScreen()
    {
        // Ratios from 1.7 to 1.9, such as 1920 by 1080 at about 1.78, are neither long nor wide;
        // 1024 by 768 at about 1.33 is wide.
        return GetScreenRatio() > 1.9f;
    }

    public static bool CheckWideScreen()
    {
        return GetScreenRatio() < 1.7f;
    }
    #endregion


    /// <summary>
    /// 获取对应日期的字符串
    /// </summary>
    /// <param name="dTime"></param>
    /// <returns></returns>
    public static string GetDayinfo(DateTime dTime)
    {
        // Month and day are zero-padded to two digits, giving an eight-digit string for four-digit
        // years.
        return string.Format("{0}{1}{2}",dTime.Year,dTime.Month < 10?"0"+dTime.Month:dTime.Month.ToString(),dTime.Day < 10?"0"+dTime.Day:dTime.Day.ToString());
    }

    /// <summary>
    /// 通过字符串获取时间
    /// </summary>
    /// <param name="dayInfo"></param>
    /// <returns></returns>
    public static DateTime GetDateTime(string dayInfo)
    {
        int dayNumber = int.Parse(dayInfo);
        // Division by 10000 gives the year, the middle two digits the month and the last two the
        // day; a non-numeric string makes int.Parse throw, and an invalid month or day makes the
        // DateTime constructor throw.
        var date = new DateTime(dayNumber/10000,(dayNumber/100)%100 ,dayNumber%100);
        return date;
    }
}
