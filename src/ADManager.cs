using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using ByteDance.Union;
using System.Collections.Concurrent;
using System;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;

public class ADManager : MonoBehaviour 
{
    string gameId = "YOUR_UNITY_ADS_GAME_ID";

#if ANDROID_TAPTAP
    public AdvertisementVideoType[] preloads = new AdvertisementVideoType[2] {
        AdvertisementVideoType.clearLine,
        AdvertisementVideoType.refresh
    };
#else
    public AdvertisementVideoType[] preloads = new AdvertisementVideoType[0];
#endif
    private const string AD_CONFIG_URL = "https://ad-service.example/ad/?d=";
    private const string AD_LOG_URL = "https://ad-service.example/adlog/?d=";

    public static string skipLevel = "skipLevel";
    public static string refreshSubject = "refreshSubject";

    private IAdvertisement[] advertisements;
    private int[] advertisementsOrder;
    private Action<bool> adCloseCallback;

#region 隐私权限

    private static readonly string[] ANDROID_PERMISSION = new string[]
    {
        "android.permission.INTERNET",
        "android.permission.READ_PHONE_STATE",
        "android.permission.ACCESS_NETWORK_STATE",
        "android.permission.WRITE_EXTERNAL_STORAGE",
        "android.permission.ACCESS_WIFI_STATE",
        "android.permission.ACCESS_COARSE_LOCATION",
        "android.permission.REQUEST_INSTALL_PACKAGES",
        "android.permission.GET_TASKS",
        "android.permission.ACCESS_FINE_LOCATION",
        "android.permission.WAKE_LOCK"
    };

#if ANDROID
    private void RequestUserPermission(string permission)
    {
        if (!UnityEngine.Android.Permission.HasUserAuthorizedPermission(permission))
        {
            print("RequestUserPermission:" + permission);
            UnityEngine.Android.Permission.RequestUserPermission(permission);
        }
    }
#endif
#endregion

#region AD日志
    public void LogADError(string advertiser,AdvertisementVideoType placement,string error)
    {
        try{
            StartCoroutine(_LogAD(advertiser, placement.ToString(),"error", error));
        }
        catch(Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    public void LogAD(string advertiser, AdvertisementVideoType placement, AdvertisementEvent eventName)
    {
        try{
            StartCoroutine(_LogAD(advertiser,placement.ToString(), eventName.ToString()));
        }
        catch(Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    private IEnumerator _LogAD(string advertiser, string placement, string eventName, string error = null)
    {
        Debug.Log("ADManager._LogAD: " + placement + " - " + eventName);

        string jsonString = JsonUtility.ToJson(new LogAD()
        {
            advertiser = advertiser,
            placement = placement,
            eventName = eventName,
            store = GetStore(),
            deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier,
            error = error,
        });
        var url = UnityWebRequest.EscapeURL(jsonString);
        int maxRetry = 3;
        int retry = 0;
        while (retry < maxRetry)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(AD_LOG_URL + url))
            {
                request.timeout = 5;
                yield return request.SendWebRequest();
                if (request.isNetworkError || request.responseCode >= 300)
                {
                    if (request.isNetworkError)
                    {
                        Debug.LogError("ADManager._LogAD Error:" + request.error);
                    }
                    else
                    {
                        Debug.LogError("code:" + request.responseCode + ", message:" + request.downloadHandler.text);
                    }
                    ++retry;
                }
                else
                {
                    Debug.Log("ADManager._LogAD Finish:" + request.downloadHandler.text);
                    break;
                }
            }
        }
        if (retry >= maxRetry)
        {
            Debug.LogError("FecthConfig._LogAD Reach max retry count " + retry);
        }
    }
#endregion

    private IEnumerator FecthConfig()
    {
        Debug.Log("ADManager.FecthConfig" + AD_CONFIG_URL);

        string jsonString = JsonUtility.ToJson(GetDeviceInfo());
        print(jsonString);
        var url = UnityWebRequest.EscapeURL(jsonString);

        int maxRetry = 2;
        int retry = 0;
        while (retry < maxRetry)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(AD_CONFIG_URL + url))
            {
                request.timeout = 5;
                yield return request.SendWebRequest();
                Debug.Log("TestNetwork 2");
                if (request.isNetworkError || request.responseCode >= 300)
                {
                    if (request.isNetworkError)
                    {
                        Debug.LogError("ADManager.FecthConfig Error:" + request.error);
                    }
                    else
                    {
                        Debug.LogError("code:" + request.responseCode + ", message:" + request.downloadHandler.text);
                    }
                    ++retry;
                }
                else
                {
                    Debug.Log("ADManager.FecthConfig Finish:" + request.downloadHandler.text);
                    AdvertisementConfigs config = JsonUtility.FromJson<AdvertisementConfigs>(request.downloadHandler.text);
                    Init(config);
                    if (NeedShowAD)
                        for (int i = 0; i < preloads.Length; ++i)
                            singleton.Load(preloads[i]);
                    yield break;
                }
            }
        }

        Debug.LogError("FecthConfig.FecthConfig Reach max retry count " + retry);

        Init(GetDefaultConfig());
        for (int i = 0; i < preloads.Length; ++i)
        {
            singleton.Load(preloads[i]);
        }
    }

    private static DeviceInfo GetDeviceInfo()
    {
        return new DeviceInfo()
        {
            store = GetStore(),

            systemLanguage = Application.systemLanguage.ToString(),       //应用程序的语言

            operatingSystem = SystemInfo.operatingSystem,              //操作系统名称和版本
            operatingSystemFamily = SystemInfo.operatingSystemFamily.ToString(),    //操作系统家族
            processorType = SystemInfo.processorType,                 //处理器的模型名称
            processorCount = SystemInfo.processorCount,                //可用的逻辑CPU核数
            processorFrequency = SystemInfo.processorFrequency,             //CPU频率，以MHz为单位
            systemMemorySize = SystemInfo.systemMemorySize,              //系统有多少MB的内存

            deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier,        //设备的唯一标识符
            deviceName = SystemInfo.deviceName,                  //用户定义的设备名称
            deviceModel = SystemInfo.deviceModel,                 //设备名称

            graphicsShaderLevel = SystemInfo.graphicsShaderLevel,          //着色器目标
            graphicsDeviceType = SystemInfo.graphicsDeviceType.ToString(),      //渲染系统的类型，目前正在使用的图形API名称，值为以下枚举的名称中的一个： UnityEngine.Rendering.GraphicsDeviceType ， 尽量避免使用。
            graphicsDeviceVersion = SystemInfo.graphicsDeviceVersion,         //API和当前驱动程序版本
            graphicsDeviceVendor = SystemInfo.graphicsDeviceVendor,          //图形设备供应商
            graphicsDeviceName = SystemInfo.graphicsDeviceName,            //图形设备名称
            graphicsMemorySize = SystemInfo.graphicsMemorySize,            //显存的大小，以MB为单位。
        };
    }

    private static string GetStore()
    {
        print("ADManager ANDROID_TAPTAP");
        return "taptap";
    }

    private AdvertisementConfigs GetDefaultConfig()
    {
        print("ADManager ANDROID_TAPTAP");
        var config = new AdvertisementConfigs();
        config.advertisements = new AdvertisementConfig[] {
            new AdvertisementConfig() {
                type = "union",
                skipLevel = "YOUR_SKIP_LEVEL_CODE_ID",
                nextLevel = "YOUR_NEXT_LEVEL_CODE_ID",
                refreshSubject = "YOUR_REFRESH_SUBJECT_CODE_ID",
            }
        };
        return config;
    }

    public static bool NeedShowAD
    {
        get { return singleton && singleton.advertisementsOrder != null && singleton.advertisementsOrder.Length > 0; }
    }

    private IAdvertisement GetAdvertisement(AdvertisementConfig config)
    {
        IAdvertisement advertisement = null;
        switch (config.type)
        {
            case "union":advertisement = new AdvertisementUnion();break;
            case "unity":advertisement = new AdvertisementUnity();break;
        }
        if(advertisement!=null)
            advertisement.Init(config);
        else 
            Debug.LogError("Error AdvertisementType: " + config.type);

        return advertisement;
    }

    public void Init(AdvertisementConfigs config)
    {
        if(config.levelWithoutADCount!=0)
        {
            Debug.Log("AdvertisementConfigs.levelWithoutADCount:" + config.levelWithoutADCount);
            GameUI.LevelWithoutADCount = config.levelWithoutADCount;
        }
        var advertisements = config.advertisements;
        var advertisementsOrder = config.order;
        if (advertisements == null || advertisements.Length == 0)
        {
            this.advertisementsOrder = null;
            return;
        }
        if(advertisementsOrder==null && advertisements!=null)
        {
            var orders = new List<int>();
            for (int i = 0; i < advertisements.Length; ++i)
                orders.Add(i);
            advertisementsOrder = orders.ToArray();
        }

        this.advertisementsOrder = advertisementsOrder;
        if (advertisementsOrder == null || advertisementsOrder.Length == 0)
        {
            return;
        }
        for (int i = 0; i < this.advertisementsOrder.Length; ++i)
        {
            if (this.advertisementsOrder[i] < 0 || this.advertisementsOrder[i] >= advertisements.Length)
            {
                Debug.LogError("Error ad order value " + this.advertisementsOrder[i] + " > " + advertisements.Length);
                this.advertisementsOrder[i] = 0;
            }
        }

        this.advertisements = new IAdvertisement[advertisements.Length];
        for (int i = 0; i < advertisements.Length; ++i)
        {
            var ad = GetAdvertisement(advertisements[i]);
            if (ad!=null)
            {
                this.advertisements[i] = ad;
            }
            else
            {
                Debug.Log("Error in advertisements " + i);
                this.advertisementsOrder = this.advertisementsOrder.Where(x => x != i).ToArray();
            }
        }
    }

    UnityEngine.Object playCheck;
    public bool NeedPlay { get { return playCheck; } }
    public AdvertisementVideoType needPlayType { get; protected set; }
    public void OnADClosed(AdvertisementVideoType ad, bool succeed)
    {
        Debug.Log("ADManager.OnADClosed " + succeed + ", callback:" + (adCloseCallback!=null));

        var adPlayCount = PlayerPrefs.GetInt("ADManager.PlayCount", 0);
        ++adPlayCount;
        PlayerPrefs.SetInt("ADManager.PlayCount", adPlayCount);
        print("adPlayCount: " + adPlayCount);
        if (adCloseCallback != null)
        {
            adCloseCallback(succeed);
            adCloseCallback = null;
            playCheck = null;
            needPlayType = AdvertisementVideoType.unknown;
        }
        if (ad != AdvertisementVideoType.unknown)
            Load(ad);
    }

    public static ADManager singleton { get; set; }
    private void Awake()
    {
        enabled = false;
        if (singleton) Destroy(gameObject);//保证一个场景里只有一个ADManager
        else
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);

#if ANDROID
            foreach(string permission in ANDROID_PERMISSION)
            {
                RequestUserPermission(permission);
            }
#endif
            //拉取广告配置列表
            StartCoroutine(FecthConfig());
        }

        if (NeedShowAD)
        {
            for (int i = 0; i < preloads.Length; ++i)
            {
                singleton.Load(preloads[i]);
            }
        }
    }

    public void Load(AdvertisementVideoType ad)
    {
        for (int i = 0; i < advertisements.Length; ++i)
        {
            if (advertisements[i] != null)
                advertisements[i].Load(ad);
        }
    }

    //播放AD方法
    public void ShowAD(AdvertisementVideoType ad, Action<bool> callback, UnityEngine.Object playCheck)
    {
        if (!NeedShowAD)
        {
            Debug.LogError("ADManager.ShowAD: NeedShowAD==" + NeedShowAD);
            return;
        }
        Debug.Log("ADManager.ShowAD:"+ad+" callback:" + (callback!=null));
        adCloseCallback = callback;
        this.playCheck = playCheck;
        needPlayType = ad;

        var adPlayCount = PlayerPrefs.GetInt("ADManager.PlayCount", 0);
        print("adPlayCount: " + adPlayCount);
        var orderIndex = this.advertisementsOrder[(adPlayCount++) % this.advertisementsOrder.Length];

        advertisements[orderIndex].Show(ad);
    }
}

class RewardVideoAdListener : IRewardVideoAdListener
{
    string id;
    BlockingCollection<RewardAdInteractionListener> list;
    AdvertisementUnion manager;
    RewardAdInteractionListener interaction;
    AdvertisementConfig config;
    const string Advertiser = "union";
    public RewardVideoAdListener(AdvertisementConfig config, string id, BlockingCollection<RewardAdInteractionListener> list, AdvertisementUnion manager)
    {
        this.config = config;
        this.id = id;
        this.list = list;
        this.manager = manager;
    }
    public void OnError(int code, string message)
    {
        Debug.LogError("RewardVideoAdListener.OnRewardError: " + id + " - " + message);
        ADManager.singleton.LogADError(Advertiser, config.GetADType(id), message);
        if (ADManager.singleton.NeedPlay && config.GetADType(id) == ADManager.singleton.needPlayType)
            ADManager.singleton.OnADClosed(AdvertisementVideoType.unknown, false);
    }
    public void OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        Debug.Log("RewardVideoAdListener.OnRewardVideoAdLoad:" + id);
        interaction = new RewardAdInteractionListener(config, id, ad, manager);
        ad.SetRewardAdInteractionListener(interaction);

        if (ADManager.singleton.NeedPlay && config.GetADType(id) == ADManager.singleton.needPlayType)
            interaction.ShowRewardAd();
        else
            list.Add(interaction);
    }
    public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
    {
        Debug.Log("RewardVideoAdListener.OnExpressRewardVideoAdLoad:" + id);
        interaction = new RewardAdInteractionListener(config, id, ad, manager);
        ad.SetRewardAdInteractionListener(interaction);
        if (ADManager.singleton.NeedPlay && config.GetADType(id) == ADManager.singleton.needPlayType)
            interaction.ShowRewardAd();
        else
            list.Add(interaction);
    }
    public void OnRewardVideoCached()
    {
        Debug.Log("RewardVideoAdListener.OnRewardVideoCached:" + id);
    }
}

class RewardAdInteractionListener : IRewardAdInteractionListener
{
    string id;
    AdvertisementUnion manager;
    ExpressRewardVideoAd expressAd;
    RewardVideoAd rewardAd;
    AdvertisementConfig config;
    const string Advertiser = "union";
    public RewardAdInteractionListener(AdvertisementConfig config, string id, ExpressRewardVideoAd ad, AdvertisementUnion manager)
    {
        this.config = config;
        this.id = id;
        expressAd = ad;
        this.manager = manager;
        isClosed = false;
    }
    public RewardAdInteractionListener(AdvertisementConfig config, string id, RewardVideoAd ad, AdvertisementUnion manager)
    {
        this.config = config;
        this.id = id;
        rewardAd = ad;
        this.manager = manager;
        isClosed = false;
    }
    public void ShowRewardAd()
    {
        Debug.Log("RewardAdInteractionListener.ShowRewardAd:" + id);
        if (expressAd != null)
            expressAd.ShowRewardVideoAd();
        else if (rewardAd != null)
            rewardAd.ShowRewardVideoAd();

        ADManager.singleton.LogAD(Advertiser, config.GetADType(id), AdvertisementEvent.show);
    }
    public void OnAdShow()
    {
        Debug.Log("RewardAdInteractionListener.OnAdShow:" + id);
    }
    public void OnAdVideoBarClick()
    {
        Debug.Log("RewardAdInteractionListener.OnAdVideoBarClick:" + id);
        ADManager.singleton.LogAD(Advertiser, config.GetADType(id), AdvertisementEvent.click);
    }
    public bool isClosed
    {
        get;
        private set;
    }
    public void OnAdClose()
    {
        Debug.Log("RewardAdInteractionListener.OnAdClose:" + id);
        try { if (expressAd != null) expressAd.Dispose(); else if (rewardAd != null) rewardAd.Dispose(); } catch (Exception e) { Debug.Log(e); }

        isClosed = true;
        try
        {
            var placement = config.GetADType(id);
            ADManager.singleton.OnADClosed(placement, isVideoCompleted);
            ADManager.singleton.LogAD(Advertiser, config.GetADType(id), isVideoCompleted ? AdvertisementEvent.complete : AdvertisementEvent.interrupt);
        }
        catch (Exception e) { Debug.LogError(e); }
        Debug.Log("isClosed = true");
        isClosed = true;
    }
    public bool isVideoCompleted
    {
        get;
        private set;
    }
    public void OnVideoComplete()
    {
        Debug.Log("RewardAdInteractionListener.OnVideoComplete:" + id);
        isVideoCompleted = true;
    }
    public void OnVideoError()
    {
        Debug.LogError("RewardAdInteractionListener.OnVideoError:" + id);
    }
    public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        Debug.Log("RewardAdInteractionListener.OnRewardVerify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName);
    }
}
public class AdvertisementUnion : IAdvertisement
{
    AdvertisementConfig config;
    AdNative adNative;
    private AdNative AdNative
    {
        get { return adNative; }
    }
    public void Init(AdvertisementConfig config)
    {
        Debug.Log("AdvertisementUnion.Init " + config.gameId);
        this.config = config;
        adNative = SDK.CreateAdNative();
        Debug.Log(adNative);
    }
    public void Show(AdvertisementVideoType ad)
    {
        var id = config.GetADId(ad);
        Debug.Log("AdvertisementUnion.ShowAD:" + ad + " - " + id);
        BlockingCollection<RewardAdInteractionListener> managers = GetVideoAdList(id);
        if (managers.Count == 0)//如果没预先加载广告，现在加载一个
        {
            LoadRewardVideoAd(id);
            return;
        }
        managers.Take().ShowRewardAd();
    }
    private void OnSucceedCallback()
    {
        ADManager.singleton.OnADClosed(AdvertisementVideoType.unknown, true);
    }
    Dictionary<string, BlockingCollection<RewardAdInteractionListener>> rewardAdPool = new Dictionary<string, BlockingCollection<RewardAdInteractionListener>>();
    private BlockingCollection<RewardAdInteractionListener> GetVideoAdList(string id)
    {
        BlockingCollection<RewardAdInteractionListener> list;
        if (!rewardAdPool.TryGetValue(id, out list))
        {
            list = new BlockingCollection<RewardAdInteractionListener>();
            rewardAdPool[id] = list;
        }
        return list;
    }
    public void Load(AdvertisementVideoType ad)
    {
        var id = config.GetADId(ad);
        Debug.Log("AdvertisementUnion.Load:" + ad + " - " + id);
        _Load(id);
    }
    public void _Load(string id)
    {
        Debug.Log("AdvertisementUnion._Load:" + id);
        if (GetVideoAdList(id).Count == 0)
        {
            LoadRewardVideoAd(id);
        }
    }
    public void LoadRewardVideoAd(string id)
    {
        Debug.Log("AdvertisementUnion.LoadRewardVideoAd:" + id);
        int expressViewWidth = 350;
        if (Screen.width > Screen.height) expressViewWidth = 500;
        BlockingCollection<RewardAdInteractionListener> list = GetVideoAdList(id);

        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(id)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(Screen.width, Screen.height)
            .SetExpressViewAcceptedSize(expressViewWidth, 0)
            .SetRewardName("金币") //奖励的名称
            .SetRewardAmount(1)  //奖励的数量
            .SetUserID("user123")//用户id,必传参数
            .SetOrientation(AdOrientation.Vertical)//设置期望视频播放的方向，为AdOrientation.VERTICAL或者AdOrientation.HORIZONTAL
            .Build();
        AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(config,id,list,this));
    }
}

public class AdvertisementUnity : IUnityAdsListener, IAdvertisement
{
    bool testMode;
    AdvertisementConfig config;
    const string Advertiser = "unity";

    public void Init(AdvertisementConfig config)
    {
        Debug.Log("AdvertisementUnity.Init " + config.gameId);
        this.config = config;
        Advertisement.AddListener(this);
        Advertisement.Initialize(config.gameId, testMode);
    }

    public void Load(AdvertisementVideoType ad)
    {
        var id = config.GetADId(ad);
        Debug.Log("AdvertisementUnity.Load:" + ad + " - " + id);
    }

    //播放AD方法
    public void Show(AdvertisementVideoType ad)
    {
        var id = config.GetADId(ad);
        Debug.Log("AdvertisementUnity.ShowAD:" + ad + " - " + id);
        Advertisement.Show(id);
    }
    private void OnSucceedCallback()
    {
        ADManager.singleton.OnADClosed(AdvertisementVideoType.unknown, true);
    }

    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        Debug.Log("ADPlayerUnity.OnUnityAdsDidFinish: " + placementId + " - " + showResult);

        var placement = config.GetADType(placementId);
        // See if the ad was successfully shown
        if (showResult == ShowResult.Finished)
        {
            ADManager.singleton.OnADClosed(placement, true);
            ADManager.singleton.LogAD(Advertiser, placement, AdvertisementEvent.complete);
        }
        else if (showResult == ShowResult.Skipped)
        {
            ADManager.singleton.OnADClosed(placement, false);
            ADManager.singleton.LogAD(Advertiser, placement, AdvertisementEvent.interrupt);
        }
        else if (showResult == ShowResult.Failed)
        {
            ADManager.singleton.OnADClosed(placement, false);
            Debug.LogWarning("The ad did not finish due to an error.");
        }
    }

    public void OnUnityAdsReady(string placementId)
    {
        Debug.Log("ADPlayerUnity.OnUnityAdsReady: " + placementId);
    }

    public void OnUnityAdsDidError(string message)
    {
        Debug.Log("ADPlayerUnity.OnUnityAdsDidError: " + message);
        ADManager.singleton.LogADError(Advertiser, AdvertisementVideoType.unknown, message);
    }

    public void OnUnityAdsDidStart(string placementId)
    {
        Debug.Log("ADPlayerUnity.OnUnityAdsDidStart: " + placementId);
        ADManager.singleton.LogAD(Advertiser, config.GetADType(placementId), AdvertisementEvent.show);
    }
}
