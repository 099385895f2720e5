/*
 * Connects Google Play Games sign-in and Google in-app billing to the diamond shop. Init activates
 * Play Games, starts authentication if needed, initializes billing and queries the three diamond
 * SKUs. BuyItem maps a shop label to a SKU and starts the purchase, and the result arrives later
 * through GoogleIABManager events subscribed in OnEnable. On a successful purchase the handler
 * credits diamonds to DataMgr, consumes the product, posts the receipt in a coroutine, saves and
 * shows a popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CashShopMgr : SingletonMonoBehaviour<CashShopMgr> {
    
    // 인앱빌링 시스템 초기화
    private bool m_bInitPlayGames = false;
    /// <summary>
    /// Reflects the authentication state at the last check. It can change later from inside the
    /// Authenticate callback.
    /// </summary>
    public bool INIT { get { return m_bInitPlayGames; } }

    public override void Init()
    {
        InitInAppBilling();
    }

    // 구글 인앱빌링 초기화
    private bool InitInAppBilling()
    {
        // Activation comes before reading Social.localUser, so the Play Games platform is the one
        // that answers.
        GooglePlayGames.PlayGamesPlatform.Activate();

        m_bInitPlayGames = Social.localUser.authenticated;

        if(false == m_bInitPlayGames)
        {
            // Authentication finishes asynchronously, so m_bInitPlayGames may still be false when
            // this method returns.
            Social.localUser.Authenticate((bool success) =>
            {
                m_bInitPlayGames = success;
            });
        }

        // Passed to GoogleIAB.init as the license key.
        string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        // 라이센스    
        GoogleIAB.init(key);

        // These product IDs must match the cases in BuyItem and in purchaseSucceededEvent.
        string[] skus =
        {
           "0.dia50", "1.dia300", "2.dia1000"
        };

        // The result arrives through queryInventorySucceededEvent or queryInventoryFailedEvent.
        GoogleIAB.queryInventory(skus);

        // Always returns true, whatever the authentication result.
        return true;
    }

    // 아이템 구매 요청
    public bool BuyItem(string _strItemName)
    {
        m_bInitPlayGames = Social.localUser.authenticated;
        if (false == m_bInitPlayGames)
        {
            // When the user isn't signed in, this runs the whole setup again, including billing
            // init and the inventory query, before purchasing.
            InitInAppBilling();
        }

        // Only the labels "50", "300" and "1000" start a purchase. Any other string does nothing,
        // yet the method still returns true.
        switch (_strItemName)
        {
            case "50":
                GoogleIAB.purchaseProduct("0.dia50");
                break;
            case "300":
                GoogleIAB.purchaseProduct("1.dia300");
                break;
            case "1000":
                GoogleIAB.purchaseProduct("2.dia1000");
                break;
        }
        
        return true;
    }

    /// <summary>
    /// The events are subscribed by type name, so this component stays referenced until OnDisable
    /// removes the same handlers.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events for inApp services
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Each removal matches a subscription in OnEnable.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    /// <summary>
    /// This handler and the others below that only log give diagnostics and change no state.
    /// </summary>
    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
    }

    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);
    }

    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }

    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        // Diamonds are credited before SaveData, so the saved data includes the new balance. An
        // unknown product ID credits nothing but still goes through consume, upload, save and the
        // popup.
        switch(purchase.productId)
        {
            case "0.dia50":
                SingletonMonoBehaviour<DataMgr>.Instance.Diamond += 50;
                break;
            case "1.dia300":
                SingletonMonoBehaviour<DataMgr>.Instance.Diamond += 300;
                break;
            case "2.dia1000":
                SingletonMonoBehaviour<DataMgr>.Instance.Diamond += 1000;
                break;
        }

        // Consuming the purchase lets the same diamond pack be bought again.
        GoogleIAB.consumeProduct(purchase.productId);
	
        // Starting the coroutine by name passes the purchase as its single argument. The upload
        // runs alongside the save and popup steps below.
        StartCoroutine("PurchaseData", purchase);

        // 데이터 세이브
        SingletonMonoBehaviour<FileIOMgr>.Instance.SaveData();

        // 팝업 생성
        GameObject tempObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("ShopPopup")) as GameObject;

        GameObject canvas = GameObject.Find("PopupWindow").gameObject;

        // As with other popups, local position and scale are set after parenting; y = 60 raises it
        // above the canvas center.
        tempObj.transform.parent = canvas.transform;
        tempObj.transform.localPosition = new Vector3(0f, 60f, 0f);
        tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

	
    // 영수증 데이터 + 유저 정보 서버로 전송
    private IEnumerator PurchaseData(GooglePurchase purchase)
    {
        // 유저 정보

        WWWForm form = new WWWForm();
        // The player's ID, display name and the purchase's original JSON are sent as form fields.
        form.AddField("UserID", Social.localUser.id);
        form.AddField("UserName", Social.localUser.userName);
        form.AddField("PurchaseData", purchase.originalJson.ToString());

        // A WWW request with a form is sent as a POST.
        WWW wwwDataLoad = new WWW("http://203.0.113.10/PurchaseDataServer.php", form);

        // Waits for the request to finish, but the response is never read.
        yield return wwwDataLoad;
    }

    void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
 }
