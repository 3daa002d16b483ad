/*
 * Sets up in-app purchasing for one subscription product and reacts to its outcome. Start turns
 * the parallel store-ID arrays into product definitions, initializes IAPManager and subscribes to
 * its purchase events. Buy raises the buyitem flag before starting a purchase, so a processed
 * purchase shows the completion notice and is reported for tracking only when it was started here;
 * a failure clears the flag.
 */
using System;
using App.Game.Solitaire.Scripts;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityUtilities;
using UnityUtilities.Models;

public class IAPHelper : MonoBehaviour
{
    public static IAPHelper Instance;


    public static readonly string[] GoodsIds=new []
    {
        "removeads"
    };

    //付费物品的类型
    public static readonly ProductType[] GoodsTypes=new[]
    {
        ProductType.Subscription
    };

    public static readonly string[] GooglePlayIDs = new[]
    {
        "com.game.solitaire.removeads"
    };

    public static readonly string[] AmazonIDs = new[]
    {
        "com.game.solitaire.removeads"
    };

    public static readonly string[] WSAIDs = new[]
    {
        ""
    };

    public static readonly string[] iOSIDs = new[]
    {
        "com.game.solitaire.removeads"
    };

    public Product[] skusInfo;
    bool init;

    private void Awake()
    {
        // The first instance becomes the shared Instance; any later copy destroys its own
        // GameObject.
        if(Instance == null)
            Instance=this;
        else if(this != Instance)
            Destroy(gameObject);
    }

    public void Start()
    {
        // The guard keeps a repeated Start from initializing the store twice and adding the event
        // handlers again.
        if(init)
            return;
        init=true;
        // Entry i of every ID and type array describes the same product, so each array needs at
        // least as many entries as GoodsIds.
        MarketProduct[] mProduct=new MarketProduct[GoodsIds.Length];
        for(int i=0;i<mProduct.Length;i++)
        {
            mProduct[i]=new MarketProduct
            {
                Id = GoodsIds[i],
                WindowsStoreProductId = WSAIDs[i],
                IosStoreProductId = iOSIDs[i],
                GooglePlayProductId = GooglePlayIDs[i],
                AmazonStoreProductId = AmazonIDs[i],
                Type = GoodsTypes[i],
            };
        }
        IAPManager.Initialize(new IAPSettings
        {
            SandboxEnabled = false,
            GooglePublicKey = Config.GooglePublicKey,
            Products = mProduct,
        });

        IAPManager.Instance.OnPurchaseFailed+=Instance_OnPurchaseFailed;
        IAPManager.Instance.OnProcessPurchase+=Instance_OnProcessPurchase;
        IAPManager.Instance.OnPurchasingDisabled+=Instance_OnPurchasingDisabled;

    }

    /// <summary>
    /// Sends the notice.
    /// </summary>
    /// <param name="desc">Desc.</param>
    /// <param name="btn">Button.</param>
    public void SendNotice(string desc,string btn="")
    {
        GameObject infoObj=Instantiate(Resources.Load("Prefabs/AlertPanel")) as GameObject;
        AlertPanel alert=infoObj.GetComponent<AlertPanel>();
        alert.Show(desc);
    }


    #region 购买物品的事件处理
    bool buyitem;

    private void Instance_OnProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("#### Instance_OnProcessPurchase," + e.purchasedProduct.transactionID);

        // Purchases not started through Buy are logged but get no notice or tracking.
        if(!buyitem)
            return;

        buyitem = false;
        string mess = Language.LanguageService.Instance.GetFromFile("UI", "SettingPanel.BuyComplete", string.Empty);
        SendNotice(mess);

        // Tracking runs only when CheckTestDevice returns true, that is, on a device not listed as
        // a test device.
        if (CheckTestDevice())
        {
            Debug.Log("appfly iap tracked");
            AppsFlyerScript.Init.TrackIAP(e.purchasedProduct.definition.storeSpecificId,
                1, "2.99");
        }
    }

    public bool CheckTestDevice()
    {
        //观察对应的设备是否是测试设备，如果不是的话才进行上报
        foreach (string testNo in Config.TestDeviceNo)
        {
            // Any match between the device's unique identifier and a configured entry returns
            // false.
            if (SystemInfo.deviceUniqueIdentifier == testNo)
                return false;
        }

        return true;
    }

    private void Instance_OnPurchasingDisabled()
    {
        Debug.Log("## OnPurchasingDisabled");
    }
  
    private void Instance_OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        
        buyitem = false;
        Debug.Log("## OnPurchaseFailed:" + reason.ToString());
    }
    #endregion

    public void Buy(string goodsId)
    {
        buyitem = true;
        IAPManager.Instance.Purchase(goodsId);
    }

    public void Buy(int index)
    {
        buyitem = true;
        // index selects from GoodsIds, so it must be within that array's range.
        IAPManager.Instance.Purchase(GoodsIds[index]);
    }

    public void GetProducts()
    {
        skusInfo = IAPManager.Instance.GetProducts();
    }
}
