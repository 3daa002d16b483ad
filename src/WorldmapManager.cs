/*
 * Keeps the world map task list, the location backgrounds and names, and the player's progress
 * through tasks. Awake builds the collections and loads the built-in tasks with their local
 * resources. InitTaskItems then merges later task data, queues each location at or above
 * Config.LocalWorldmapCount whose theme is not loaded yet, and starts a coroutine that downloads
 * those theme bundles one at a time. Each finished bundle fills the sprite and name dictionaries
 * and marks its location loaded. Once every remote location is marked, pending login-line updates
 * are applied, and UpdateTaskProcess counts progress only while the current task's location
 * resources are available.
 */
using Assets.Scripts.Data;
using Language;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldmapManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake becomes the shared instance; a later one still initializes its
    /// own fields but does not replace it.
    /// </summary>
    public static WorldmapManager Instance;

    [Header("TEST MODEL")]
    public bool Test = false;

    #region preset database

    public Transform UIParent;
    public List<TaskItem> TaskItemList; 

    /// <summary>
    /// Maps a location index to the version passed to the cache-or-download call, so a changed
    /// version makes Unity fetch the bundle again instead of using the cached copy.
    /// </summary>
    public Dictionary<int, int> ThemeBundleVersion;

    public Dictionary<int, Sprite> BgVSpritDict;
    public Dictionary<int, Sprite> BgHSpritDict;

    public Dictionary<int, string> LocationNameDict;


    /// <summary>
    /// Maps a location index to the index of the task placed there.
    /// </summary>
    public Dictionary<int, int> LocationTaskId;

    /// <summary>
    /// A key is present only after its theme bundle has been fully unpacked; CheckThemeResource and
    /// CheckResourceAllLoaded read it.
    /// </summary>
    public Dictionary<int, bool> LoadingThemeFinishedDict;
    /// <summary>
    /// The head stays queued until its load succeeds, and that is how a failed load gets retried.
    /// </summary>
    public Queue<int> LoadBundleQueue;

    #endregion

    /// <summary>
    /// Set while a bundle coroutine runs, so LoadThemeResource starts at most one download at a
    /// time.
    /// </summary>
    bool isLoadingBundle = false;
    /// <summary>
    /// Id of the bundle started most recently, -1 before any; compared with the queue head to
    /// detect a retry.
    /// </summary>
    int curLoadBundle = -1;
    int loadCount = 0;
    /// <summary>
    /// A cached one-second pause, reused by every loop iteration instead of allocating a new wait.
    /// </summary>
    WaitForSeconds LoadDelay = new WaitForSeconds(1f);

    /// <summary>
    /// Read straight from PlayerData, so it changes as soon as UnlockReward advances the player.
    /// </summary>
    public int CurTaskIndex
    {
        get { return PlayerData.Instance.CurTaskIndex; }
    }

    /// <summary>
    /// Highest LocationIndex seen by InitTaskItems; bundles with a greater id are downloaded but
    /// not unpacked.
    /// </summary>
    public int LastLocationId
    {
        get;
        set;
    }

    /// <summary>
    /// Request flags, read and cleared by CheckUpdateLoginLineProcess once all theme bundles have
    /// loaded.
    /// </summary>
    public bool LoginLineReset
    {
        get; set;
    }

    public bool LoginLineActive
    {
        get; set;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        TaskItemList = new List<TaskItem>();
        BgVSpritDict = new Dictionary<int, Sprite>();
        BgHSpritDict = new Dictionary<int, Sprite>();
        LocationNameDict = new Dictionary<int, string>();

        ThemeBundleVersion = new Dictionary<int, int>();
        LoadingThemeFinishedDict = new Dictionary<int, bool>();

        LoadBundleQueue = new Queue<int>();

        LocationTaskId = new Dictionary<int, int>();   

        // Runs after the collections above are created, because it fills them.
        InitLocalTask();
    }

    public void InitLocalTask()
    {
        for (int i = 0; i < LocalTaskData.LocalTaskItems.Length; i++)
        {
            TaskItem taskItem = LocalTaskData.LocalTaskItems[i];
            TaskItemList.Add(taskItem);
            // Loads the location's backgrounds from Resources; because it uses Add, a repeated
            // LocationIndex throws here.
            LoadResFromLocal(taskItem.LocationIndex);
            LocationTaskId.Add(taskItem.LocationIndex, taskItem.TaskIndex);
        }

        ThemeBundleVersion.Add(0, 1);
        string locationNameContent = Resources.Load<TextAsset>("Data/Worldmap/locationName").text;
        // Bundle index 0 means the entries in the names file are stored starting at location 0.
        LoadLocationNameLocal(0, locationNameContent);
    }

    /// <summary>
    /// Merges task data into TaskItemList by TaskIndex: an index inside the current list replaces
    /// that slot, and any other index is appended. Positions therefore keep matching TaskIndex only
    /// if new indices follow on without gaps. For example, with five tasks, index 2 replaces slot 2
    /// and index 5 becomes slot 5.
    /// </summary>
    public void InitTaskItems(List<TaskItem> taskItems)
    {
        for (int i = 0; i < taskItems.Count; i++)
        {
            if (TaskItemList.Count > taskItems[i].TaskIndex)
            {
                TaskItemList[taskItems[i].TaskIndex] = taskItems[i];
            }
            else
            {
                TaskItemList.Add(taskItems[i]);
            }

            // Overwrites earlier location-to-task and location-to-version entries for the same
            // location.
            if (LocationTaskId.ContainsKey(taskItems[i].LocationIndex))
            {
                LocationTaskId[taskItems[i].LocationIndex] = taskItems[i].TaskIndex;
            }
            else
            {
                LocationTaskId.Add(taskItems[i].LocationIndex, taskItems[i].TaskIndex);
            }
            
            int locationIndex = taskItems[i].LocationIndex;
            if (ThemeBundleVersion.ContainsKey(locationIndex))
            {
                ThemeBundleVersion[locationIndex] = taskItems[i].ThemeVersion;
            }
            else
            {
                ThemeBundleVersion.Add(locationIndex, taskItems[i].ThemeVersion);
            }
        }

        // Scans the whole merged list, not just the new items, so a location from an earlier call
        // is queued again if it is still unloaded.
        for (int i = 0; i < TaskItemList.Count; i++)
        {
            LastLocationId = Mathf.Max(TaskItemList[i].LocationIndex, LastLocationId);
            int locationId = TaskItemList[i].LocationIndex;
            // Locations below Config.LocalWorldmapCount come from local resources and are never
            // downloaded.
            if (locationId < Config.LocalWorldmapCount)
            {
                continue;
            }

            if (LoadingThemeFinishedDict.ContainsKey(locationId))
            {
                continue;
            }

            // Skips a location that is already waiting, so repeated calls do not queue it twice.
            if (LoadBundleQueue.Contains(locationId))
            {
                continue;
            }

            LoadBundleQueue.Enqueue(locationId);
        }

        StartLoadThemeResource();
    }

    public void TestLoad()
    {
        var www = WWW.LoadFromCacheOrDownload(string.Format(WorldMapConfig.BUNDLE_PATH_DEBUG_FORMAT, "https://themes.example/resources/androidv2", "/themeitem", 1), 0);       
    }

    public void StartLoadThemeResource()
    {
        StartCoroutine(LoadThemeResource());
    }

    /// <summary>
    /// Hands queued bundles to LoadAssetBundleFromWeb one at a time and ends when the queue is
    /// empty.
    /// </summary>
    public IEnumerator LoadThemeResource()
    {
        while (LoadBundleQueue.Count != 0)
        {
            if (!isLoadingBundle)
            {
                // Gives up on the whole queue once one bundle has been tried more than ten times
                // in a row. Traced: the first try sets loadCount to 1 and retries raise it to 2
                // through 11, so the eleventh attempt is the last.
                if(loadCount > 10)
                {
                    break;
                }

                //if loadCount same queue, just wait for next load.
                if(curLoadBundle == LoadBundleQueue.Peek())
                {
                    // A matching head means the last try failed and was left in the queue, so this
                    // waits five seconds before retrying it.
                    loadCount++;
                    yield return new WaitForSeconds(5f);
                }
                else
                {
                    // A different head is a fresh bundle, so its attempt count starts at 1.
                    loadCount = 1;
                }

                curLoadBundle = LoadBundleQueue.Peek();
                // The catch only sees exceptions thrown while starting the coroutine; download
                // failures are handled inside LoadAssetBundleFromWeb.
                try
                {
                    isLoadingBundle = true;
                    StartCoroutine(LoadAssetBundleFromWeb("https://themes.example/resources/androidv2", curLoadBundle));
                }
                catch (System.Exception e)
                {
                    Debug.LogError(string.Format("LoadThemeResource Exception: {0}", e.ToString()));
                    break;
                }
            }
            // Polls once a second while a download runs; a new one starts only after the running
            // coroutine clears isLoadingBundle.
            yield return LoadDelay;
        }
    }

    /// <summary>
    /// Downloads one theme bundle and unpacks its horizontal and vertical background sprites and
    /// its location-name text into the shared dictionaries. The id is appended to the path, so id 7
    /// gives path + "/themeitem7". Only a fully successful run marks the location loaded and
    /// removes it from LoadBundleQueue.
    /// </summary>
    public IEnumerator LoadAssetBundleFromWeb(string path, int bundleId)
    {
		string bundleUrl = path + "/themeitem" + bundleId;

        // Throws if no version was recorded; InitTaskItems records one for every location it
        // queues.
        int themeBundleVersion = ThemeBundleVersion[bundleId];

        WWW bundle = WWW.LoadFromCacheOrDownload(bundleUrl, themeBundleVersion);
        yield return bundle;

        // On error the bundle stays queued and the flag is cleared, so LoadThemeResource retries
        // it.
        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.LogWarning("bunlde download ERROR: " + bundle.error);
            isLoadingBundle = false;
            bundle.Dispose();
            yield break;
        }

        int themeId = bundleId;

        // Ids above the highest known location are left unpacked.
        if (themeId > LastLocationId)
        {
            yield break;
        }

        // Asset names follow Worldmap_{id}_h and Worldmap_{id}_v, like the local Resources names.
        // A missing sprite is logged and leaves any earlier entry in place.
        var request = bundle.assetBundle.LoadAssetAsync(string.Format("Worldmap_{0}_h", themeId), typeof(Sprite));
        yield return request;
        Sprite backgroundHSprite = request.asset as Sprite;
        if (backgroundHSprite != null)
        {
            if (BgHSpritDict.ContainsKey(themeId))
            {
                BgHSpritDict[themeId] = backgroundHSprite;
            }
            else
            {
                BgHSpritDict.Add(themeId, backgroundHSprite);
            }
        }
        else
        {
            Debug.LogError("finish load backgroundHSprite ERROR themeIndex: " + themeId);
        }

        request = bundle.assetBundle.LoadAssetAsync(string.Format("Worldmap_{0}_v", themeId), typeof(Sprite));
        yield return request;
        Sprite backgroundVSprite = request.asset as Sprite;
        if (backgroundVSprite != null)
        {
            if (BgVSpritDict.ContainsKey(themeId))
            {
                BgVSpritDict[themeId] = backgroundVSprite;
            }
            else
            {
                BgVSpritDict.Add(themeId, backgroundVSprite);
            }
        }
        else
        {
            Debug.LogError("finish load backgroundVSprite ERROR themeIndex: " + themeId);
        }

        // The bundle's locationName text is a JSON object keyed by language name.
        request = bundle.assetBundle.LoadAssetAsync("locationName", typeof(TextAsset));
        yield return request;
        TextAsset themeDesc = request.asset as TextAsset;
        LoadLocationNameWeb(bundleId, themeDesc.text);

        // Marks the location before the UI refresh and the all-loaded check, because both read
        // this dictionary. Add throws if the location is already marked.
        LoadingThemeFinishedDict.Add(bundleId, true);
        // Removes the head, which is this bundle because only one download runs at a time.
        LoadBundleQueue.Dequeue();
        isLoadingBundle = false;
        LoadBundleEndAction(bundleId);

        if (CheckResourceAllLoaded())
        {
            LoadAllBundleEndAction();
        }

        // Releases the download after its assets have been read.
        bundle.Dispose();
    }

    /// <summary>
    /// Stores the value whose key equals the current language name, or an empty string if none
    /// matches, overwriting any earlier name for the location.
    /// </summary>
    public void LoadLocationNameWeb(int locationIndex, string locationName)
    {
        JSONNode locationNameNode = JSON.Parse(locationName);
        string locationNameRes = string.Empty;

        foreach (KeyValuePair<string, JSONNode> nameNode in (JSONClass)locationNameNode)
        {
            if (nameNode.Key == LanguageService.Instance.Language.Name)
            {
                locationNameRes = nameNode.Value;
            }
        }
        
        if (LocationNameDict.ContainsKey(locationIndex))
        {
            LocationNameDict[locationIndex] = locationNameRes;
        }
        else
        {
            LocationNameDict.Add(locationIndex, locationNameRes);
        }
    }

    /// <summary>
    /// Reads a locationName array whose elements each map language names to one location's name.
    /// Element n is stored at location bundleIndex * 5 + n, so bundle 1 fills locations 5 onward.
    /// </summary>
    public void LoadLocationNameLocal(int bundleIndex, string locationName)
    {
        JSONNode locationNameNode = JSON.Parse(locationName);
        JSONNode curLocationNameNode = locationNameNode["locationName"];
        int locationIndex = bundleIndex * 5;
        foreach (JSONClass obj in (JSONArray)curLocationNameNode)
        {
            foreach (KeyValuePair<string, JSONNode> nameNode in obj)
            {
                if (nameNode.Key == LanguageService.Instance.Language.Name)
                {
                    curLocationNameNode = nameNode.Value;
                }
            }

            if (LocationNameDict.ContainsKey(locationIndex))
            {
                LocationNameDict[locationIndex] = curLocationNameNode;
            }
            else
            {
                LocationNameDict.Add(locationIndex, curLocationNameNode);
            }
            locationIndex++;
        }
    }
    
    /// <summary>
    /// Locations below Config.LocalWorldmapCount count as loaded, and an empty task list returns
    /// true.
    /// </summary>
    public bool CheckResourceAllLoaded()
    {
        for (int i = 0; i < TaskItemList.Count; i++)
        {
            int locationIndex = TaskItemList[i].LocationIndex;
            if (locationIndex < Config.LocalWorldmapCount)
            {
                continue;
            }
            if (!LoadingThemeFinishedDict.ContainsKey(locationIndex))
            {
                return false;
            }
            if (!LoadingThemeFinishedDict[locationIndex])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Refreshes the world map sub-panel when the style panel exists and CheckWorldMapSubPanel
    /// returns true.
    /// </summary>
    public void LoadBundleEndAction(int bundleId)
    {
        if (StylePanel.Instance != null)
        {
            if (StylePanel.Instance.CheckWorldMapSubPanel())
            {
                StylePanel.Instance.WorldmapSubpanel.Refresh();
            }
        }
    }

    public void LoadAllBundleEndAction()
    {
        Debug.Log("All theme resources Loaded");
        // Pending login-line changes wait for this point, because UpdateTaskProcess ignores tasks
        // whose location resources are not loaded yet.
        CheckUpdateLoginLineProcess();
    }

    //login line special treat
    public void CheckUpdateLoginLineProcess()
    {
        Debug.Log("Check update loginLine Process");

        // The reset runs before the increment, so when both flags are set, progress becomes 1 and
        // is then counted up once. Each flag is cleared so it applies only once.
        if (LoginLineReset)
        {
            LoginLineReset = false;
            ResetLoginLineProcess();
        }

        if (LoginLineActive)
        {
            LoginLineActive = false;
            UpdateTaskProcess(TaskType.LoginLine);
        }
    }

    /// <summary>
    /// Completes task taskIndex: the next task becomes current with zero progress, and the finish
    /// date is stored as year.month.day without zero padding. A completion popup and an achievement
    /// update are then queued.
    /// </summary>
    public void UnlockReward(int taskIndex)
    {
        Debug.Log("UnlockReward >>> taskIndex: " + taskIndex);

        PlayerData.Instance.CurTaskIndex = taskIndex + 1;
        PlayerData.Instance.CurTaskProcessValue = 0;

        DateTime nowDate = TimeManager.Init.Now();
        string unlockDate = string.Format("{0}.{1}.{2}", nowDate.Year, nowDate.Month, nowDate.Day);

        // Add throws if this task already has a finish date.
        PlayerData.Instance.TaskFinishedDateDic.Add(taskIndex, unlockDate);

        // Every fifth task sends a tracking event named with the completed count; for example,
        // taskIndex 4 appends 5.
        if((taskIndex + 1) % 5 == 0)
        {
            AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.TaskCompleteEvent + (taskIndex + 1));
        }

        PopupManager.Instance.AddPopupAction(PopupPanel.TaskCompletePanel);
        ArchieveManager.Instance.UpdateUnlockTaskArchieveProcess(default(CommonEventData));
    }

    /// <summary>
    /// Counts one event of the given type toward the current task. Traced with local task 1 (type
    /// 2, value 5): starting from 0, the fifth matching call reaches 5, unlocks the task and
    /// returns true, and every other call returns false.
    /// </summary>
    public bool UpdateTaskProcess(TaskType type)
    {
        if (PlayerData.Instance.CurTaskIndex >= TaskItemList.Count)
        {
            return false; //ALL Task DONE
        }

        if (TaskItemList[CurTaskIndex].TaskType != (int)type)
        {
            return false; //NOT MATCH CURTYPE
        }

        // Progress is not counted while the task's location resources are missing.
        if (!CheckThemeResource(TaskItemList[CurTaskIndex].LocationIndex))
        {
            return false;
        }

        PlayerData.Instance.CurTaskProcessValue++;

        if (PlayerData.Instance.CurTaskProcessValue >= TaskItemList[CurTaskIndex].TaskValue)
        {
            UnlockReward(TaskItemList[CurTaskIndex].TaskIndex);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets progress to 1 rather than 0, because the current login already counts, and does so only
    /// when the current task is a login-line task.
    /// </summary>
    public void ResetLoginLineProcess()
    {
        if (PlayerData.Instance.CurTaskIndex >= TaskItemList.Count)
        {
            return; //ALL Task DONE
        }

        if ((TaskItemList[CurTaskIndex].TaskType) != (int)TaskType.LoginLine)
        {
            return; //NOT MATCH CURTYPE
        }

        Debug.Log("reset ResetLoginLineProcess");

        //Default check value already add login
        PlayerData.Instance.CurTaskProcessValue = 1;
    }

    /// <summary>
    /// Locations below Config.LocalWorldmapCount are always available; other locations become
    /// available once their bundle has been marked loaded.
    /// </summary>
    public bool CheckThemeResource(int locationIndex)
    {
        if (locationIndex < Config.LocalWorldmapCount)
        {
            return true;
        }
        
        int themeIndex = locationIndex;
        if (LoadingThemeFinishedDict.ContainsKey(themeIndex))
        {
            return LoadingThemeFinishedDict[themeIndex];
        }

        return false;
    }

    /// <summary>
    /// Returns false once every task is done, or when the current task's resources are not ready.
    /// </summary>
    public bool CheckNextTask()
    {
        if (PlayerData.Instance.CurTaskIndex >= TaskItemList.Count)
        {
            return false;
        }

        return CheckThemeResource(TaskItemList[PlayerData.Instance.CurTaskIndex].LocationIndex);
    }

    /// <summary>
    /// A task counts as unlocked once CurTaskIndex has moved past it, which UnlockReward does.
    /// </summary>
    public bool CheckThemeUnlocked(int taskId)
    {
        return taskId < PlayerData.Instance.CurTaskIndex;
    }

    /// <summary>
    /// A missing file loads as null and is stored as null, and Add throws on a repeated theme
    /// index. Writes go through Instance, which is this object for the first manager.
    /// </summary>
    public void LoadResFromLocal(int themeIndex)
    {
        Sprite background_h = Resources.Load<Sprite>(string.Format("Textures/WorldmapBg/Worldmap_{0}_h", themeIndex));
        Sprite background_v = Resources.Load<Sprite>(string.Format("Textures/WorldmapBg/Worldmap_{0}_v", themeIndex));

        Instance.BgHSpritDict.Add(themeIndex, background_h);
        Instance.BgVSpritDict.Add(themeIndex, background_v);
    }


    /// <summary>
    /// Ids of 1000 and above select a theme background by id % 1000; for example, 1003 gives theme
    /// 3, and the lookup throws if that theme is not loaded. Ids below
    /// GameConfig.BackgroundColor.Length all use background_0. Any other id loads background_{id},
    /// with _h appended when horizontal, so 12 gives background_12_h.
    /// </summary>
    public Sprite GetBackgroundSprite(int backgroundIndex, bool isHorizontal = true)
    {
        if(backgroundIndex >= 1000)
        {
            int themeIndex = backgroundIndex % 1000;
            return isHorizontal ? BgHSpritDict[themeIndex] : BgVSpritDict[themeIndex];
        }
        else if (backgroundIndex < GameConfig.BackgroundColor.Length)
        {
            return Resources.Load<Sprite>("Textures/GameScreen/background_0");
        }

        string spriteName = string.Format("background_{0}", backgroundIndex);
        if(isHorizontal)
        {
            spriteName += "_h";
        }

        return Resources.Load<Sprite>(string.Format("Textures/GameScreen/{0}", spriteName));
    }

    /// <summary>
    /// Builds the localization key from the task type, so type 2 gives Task.TaskDesc2, and formats
    /// that text with the task's target value as its first argument.
    /// </summary>
    public string GetTaskInfo(int taskIndex)
    {
        string taskDesc = "Task.TaskDesc" + TaskItemList[taskIndex].TaskType;
        string curDesc = string.Format(LanguageService.Instance.GetFromFile("UI", taskDesc), TaskItemList[taskIndex].TaskValue);
        return curDesc;
    }

    /// <summary>
    /// Returns the target count the task needs, the same value UpdateTaskProcess compares progress
    /// against.
    /// </summary>
    public int GetTaskTarget(int taskIndex)
    {
        return TaskItemList[taskIndex].TaskValue;
    }
}
