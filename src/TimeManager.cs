/*
 * Keeps one persistent clock that, once a web request returns the server time, reports that time
 * advanced by Unity's real-time counter instead of the device clock. Start launches the request
 * coroutine while Update counts a ten-second timeout. Whichever of them calls TimeSynComplete
 * first sets SyncComplete, and a success also prunes old daily and monthly records in PlayerData.
 * Now and UtcNow read the shared NetTimeNow and baseRealTime fields and use the local clock until
 * a sync succeeds. GMT2Local is a standalone date-string parser.
 */
using System;
using System.Collections;
using System.Globalization;
using Assets.Scripts.Data;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private const string timeServer = "http://time.example/time";

    public static TimeManager Init;

    DateTime NetTimeNow = DateTime.Now;

    private bool startSync;

    public bool Sync { get; private set; }

    /// <summary>
    /// Real-time reading taken when the server value arrived; Now measures elapsed seconds from it.
    /// </summary>
    private float baseRealTime;

    [HideInInspector]
    public bool SyncComplete;

    private float syncWaitTime;

    void Awake()
    {
        if (Init == null)
        {
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
        }
    }


    public void Start()
    {
        StartTimeSync();
    }

    public void StartTimeSync()
    {
        startSync = true;
        syncWaitTime = 0;
        Sync = false;
        // The timeout does not stop this coroutine, so a reply arriving after Update reported
        // failure still calls TimeSynComplete and can set Sync.
        StartCoroutine(TimeSynCoroutine(TimeSynComplete));
    }

    void Update()
    {
        if (startSync && !SyncComplete)
        {
            syncWaitTime += Time.deltaTime;
            // After ten seconds without a result, failure is reported, which sets SyncComplete and
            // stops the counting.
            if (syncWaitTime >= 10)
            {
                TimeSynComplete(false, DateTime.Now);
            }
        }
    }

    void TimeSynComplete(bool success, DateTime time)
    {
        SyncComplete = true;
        if (success)
        {
            Sync = true;
            Debug.Log(time.ToString());

            NetTimeNow = time;

            // Keeps the current and previous month: a sync in March gives a cutoff at midnight on
            // the first of February, and day keys (DateTime ticks) below it are removed.
            var cutoff = new DateTime(NetTimeNow.Year, NetTimeNow.Month, 1).AddMonths(-1);
            var cutoffTicks = cutoff.Date.Ticks;
            // Keys are collected first and removed afterwards because a Dictionary cannot be
            // changed while it is being enumerated.
            var oldDays = new System.Collections.Generic.List<long>();
            foreach (var i in PlayerData.Instance.DayDailyInfoDic)
            {
                if (i.Key < cutoffTicks)
                {
                    oldDays.Add(i.Key);
                }
            }
            for (var i = 0; i < oldDays.Count; i++)
            {
                PlayerData.Instance.DayDailyInfoDic.Remove(oldDays[i]);
            }

            var oldMonths = new System.Collections.Generic.List<string>();
            var year = NetTimeNow.Year;
            foreach (var i in PlayerData.Instance.MonthDailyInfoDic)
            {
                // For year Y, every month key not starting with Y's digits is removed, except
                // (Y-1) followed by "12", the previous December.
                if (!i.Key.StartsWith(year.ToString()))
                {
                    if (i.Key != (year - 1) + "12")
                    {
                        oldMonths.Add(i.Key);
                    }
                }
            }
            for (var i = 0; i < oldMonths.Count; i++)
            {
                PlayerData.Instance.MonthDailyInfoDic.Remove(oldMonths[i]);
            }
        }
    }

    IEnumerator TimeSynCoroutine(Action<bool, DateTime> callback)
    {
        WWW www = new WWW(timeServer);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            DateTime date = new DateTime(1970, 1, 1);
            try
            {
                // The response is read as whole seconds since the Unix epoch and turned into local
                // time, as the unsynced path gives; a non-numeric body falls into the catch and
                // reports failure.
                Int64 seconds = Int64.Parse(www.text);
                date = date.AddSeconds(seconds).ToLocalTime();
                baseRealTime = Time.realtimeSinceStartup;
                if (callback != null) callback(true, date);
            }
            catch
            {
                if (callback != null) callback(false, DateTime.UtcNow);
            }
        }
        else
        {
            if (callback != null) callback(false, DateTime.UtcNow);
        }
        www.Dispose();
    }

    public DateTime Now()
    {
        if (Sync)
        {
            try
            {
                // Example: synced at real time 100 s and called at 130 s, this returns the server
                // time plus 30 seconds; an out-of-range result throws and falls back to the local
                // clock.
                return NetTimeNow.AddSeconds(Time.realtimeSinceStartup - baseRealTime);
            }
            catch
            {
                return DateTime.Now;
            }
        }
        return DateTime.Now;
    }

    public DateTime UtcNow()
    {
        // Subtracts the offset that CommonSetting stores in ticks from the synced local time.
        return Now() - TimeSpan.FromTicks(CommonSetting.Instance.BaseUtcOffset);
    }

    public static DateTime GMT2Local(string gmt)
    {
        DateTime d = DateTime.MinValue;

        try
        {
            var pattern = string.Empty;

            // Text containing "+0" loses "GMT" and is parsed with a numeric zone offset before the
            // year; if "GMT" still appears in any case, the next check switches to the RFC 1123
            // pattern.
            if (gmt.IndexOf("+0") != -1)
            {
                Debug.Log("m1");
                gmt = gmt.Replace("GMT", string.Empty);
                pattern = "ddd MMM dd HH':'mm':'ss zzz yyyy";
            }
            if (gmt.ToUpper().IndexOf("GMT") != -1)
            {
                pattern = "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'";
            }
            if (pattern != string.Empty)
            {
                d = DateTime.ParseExact(gmt, pattern, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                d = d.ToLocalTime();
            }
            else
            {
                // Other text goes through Convert with the current culture; any failure is
                // swallowed and DateTime.MinValue is returned.
                d = Convert.ToDateTime(gmt);
            }
        }
        catch
        { }
        return d;
    }
}
