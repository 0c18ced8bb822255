/*
 * Wraps Unity IAP in a singleton that registers four products, starts purchases from shop item
 * types, and credits gems or the ads flag when a purchase completes. InitIAP must run first, and
 * UnityPurchasing then calls OnInitialized, which stores the controller and extension provider.
 * IsInitialized checks those two before every purchase, restore or receipt query. BuyCash shows
 * the mpMainUI.mpIAPBackGround overlay, and ProcessPurchase or OnPurchaseFailed hide it again. Gem
 * amounts are read from the store table, with fixed amounts used if that read throws.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

// App을 만들때 상점의 DB와 연동하여 만들어야하는 데 App마켓도 등록할 수 있으면 unity IAPService을 직접 사용하고
// 이 App마켓에만 등록할 거면 Unity IAP 에서 추상화 해서 제공해주는 Collector 쪽으로 사용하면 됨,
public class unityIAP : MonoBehaviour, IStoreListener
{
    /* 상품별ID
     *  최초 상점에 등록할 때 아래 ID로 DB Type을 선정하여 등록
     */
    public const string productId1 = "gem_100";
    public const string productId2 = "gem_300";
    public const string productId3 = "gem_500";
    public const string productId4 = "no_ads";

    /// <summary>
    /// Both stay null until OnInitialized runs, and IsInitialized reports true only when both are
    /// set.
    /// </summary>
    private IStoreController StoreController;                   // 구매 과정을 제어하는 함수 제공
    private IExtensionProvider ExtensionProvider;               // 플렛폼별 확장 기능을 제공

    /// <summary>
    /// Reached for the purchase overlay, the gem display and the ads box. An instance created by
    /// the instance getter starts with this null.
    /// </summary>
    public CMainUI          mpMainUI;

    private static unityIAP m_instance;     // 싱글생성

    public static unityIAP instance         // 싱글 접근자
    {
        get
        {
            // 인스턴스가 있을 때
            if (m_instance != null)
            {
                return m_instance;
            }
            else    //  인스턴스가 없을 때
            {
                // Reuses a unityIAP already present in the scene before creating a new "IAP"
                // GameObject.
                m_instance = FindObjectOfType<unityIAP>();

                // 다른 곳에서 이미 생성했는지 확인
                if (m_instance == null)
                {
                    m_instance = new GameObject("IAP").AddComponent<unityIAP>();
                }
                return m_instance;
            }
        }
    }

    //*  외부에서 호출함수
    public void             BuyCash                 (int tID)
    {
        // IAP가 로드가 되어 있는지
        if (IsInitialized() == true)
        {
            // Shown before the purchase starts and hidden by ProcessPurchase or OnPurchaseFailed.
            mpMainUI.mpIAPBackGround.gameObject.SetActive(true);

            //  샵 풀 경우 어떤 타입인지 확인용
            CPlayerDataMgr.GetInst().mPlayerSaveData.mProductId     = tID;
            CPlayerDataMgr.GetInst().Player_Save();


            // The tab types fall through to a break and start no purchase. IAP1 to IAP4 map one to
            // one onto the four product IDs, so IT_SHOP_IAP2 buys gem_300.
            switch  (CPlayerDataMgr.GetInst().mPlayerSaveData.mProductId)
            {
                case CEnums.DB_ITEM_TYPE.IT_SHOP_TAB1:
                case CEnums.DB_ITEM_TYPE.IT_SHOP_TAB2:
                case CEnums.DB_ITEM_TYPE.IT_SHOP_TAB3:
                    break;


                case CEnums.DB_ITEM_TYPE.IT_SHOP_IAP1:
                    BuyProductID(productId1);
                    break;
                case CEnums.DB_ITEM_TYPE.IT_SHOP_IAP2:
                    BuyProductID(productId2);
                    break;
                case CEnums.DB_ITEM_TYPE.IT_SHOP_IAP3:
                    BuyProductID(productId3);
                    break;
                case CEnums.DB_ITEM_TYPE.IT_SHOP_IAP4:
                    BuyProductID(productId4);
                    break;
            }
        }  
    }

    //*  외부에서 호출함수
    public void  InitIAP()
    {
        // IAP가 로드가 되어 있는지
        if (IsInitialized() == false)
        {
            var sBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); // 표준 구매 모듈로 초기화
            // Every product, no_ads included, is registered as Consumable under the same ID for
            // both stores.
            sBuilder.AddProduct(productId1, ProductType.Consumable, new IDs
            {
                {productId1,"AppleAppStore"},
                {productId1,"GooglePlay"}
            });
            sBuilder.AddProduct(productId2, ProductType.Consumable, new IDs
            {
                {productId2,"AppleAppStore"},
                {productId2,"GooglePlay"}
            });
            sBuilder.AddProduct(productId3, ProductType.Consumable, new IDs
            {
                {productId3,"AppleAppStore"},
                {productId3,"GooglePlay"}
            });
            sBuilder.AddProduct(productId4, ProductType.Consumable, new IDs
            {
                {productId4,"AppleAppStore"},
                {productId4,"GooglePlay"}
            });

            // Initialization is asynchronous and reports back through OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, sBuilder);
        }
    }

    public bool IsInitialized() // IAP 제어 객체 초기화 확인
    {
        if (StoreController != null && ExtensionProvider != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Once these are stored, IsInitialized returns true and purchases can start.
    /// </summary>
    public void OnInitialized(IStoreController contoller, IExtensionProvider extension) // StoreController, ExtensionProvider 초기화 확인
    {
        Debug.Log("초기화 성공");

        StoreController = contoller;
        ExtensionProvider = extension;
    }

    public void OnInitializeFailed(InitializationFailureReason reason) //IAP 초기화 이유
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
        mpMainUI.mpIAPBackGround.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity IAP calls this for each completed purchase. Returning Complete tells it the purchase
    /// needs no further processing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) //구매성공 후 영수증 확인 확인
    {
        try
        {
            // 구매에 성공해서 영수증을 받아 오는거
            var sProduct = args.purchasedProduct.definition.id;

            switch (sProduct)
            {
                case productId1:    //소모품
                    // The gem amount is the store table's "Count" entry for the matching shop
                    // type, cast to int.
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mGem += (int)CTable_LoadMgr.GetInst().mpStoreDic[CEnums.DB_ITEM_TYPE.IT_SHOP_IAP1]["Count"];
                    break;
                case productId2:    //소모품
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mGem += (int)CTable_LoadMgr.GetInst().mpStoreDic[CEnums.DB_ITEM_TYPE.IT_SHOP_IAP2]["Count"];
                    break;
                case productId3:    //소모품
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mGem += (int)CTable_LoadMgr.GetInst().mpStoreDic[CEnums.DB_ITEM_TYPE.IT_SHOP_IAP3]["Count"];
                    break;
                case productId4:    // 소모품 OR       영구보존
                    // no_ads adds no gems. It sets the saved mIsAds flag and refreshes the bottom
                    // box.
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAds    = true;
                    mpMainUI.mpBottom.Box_Init();
                    break;
            }
        }
        catch   // 에디터는 영수증 처리가 안됨으로 처리 여부 별도로 작성하여 대응
        {
            // If anything in the try block throws, the product is handled again with fixed
            // amounts: 100, 330 and 600 gems, or the ads flag.
            var sProduct = args.purchasedProduct.definition.id;

            switch (sProduct)
            {
                case productId1:    //소모품
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mGem += 100;
                    break;
                case productId2:    //소모품
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mGem += 330;
                    break;
                case productId3:    //소모품
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mGem += 600;
                    break;
                case productId4:    // 소모품 OR       영구보존
                    CPlayerDataMgr.GetInst().mPlayerSaveData.mIsAds     = true;
                    mpMainUI.mpBottom.Box_Init();
                    break;
            }
        }
        // Runs after either path: refreshes the gem display, saves the player data, then hides the
        // overlay.
        mpMainUI.mpTopUI.SetCash();
        CPlayerDataMgr.GetInst().Player_Save();
        mpMainUI.mpIAPBackGround.gameObject.SetActive(false);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) //구매 실패
    {
        // Only logs and hides the overlay, so nothing is credited.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        mpMainUI.mpIAPBackGround.gameObject.SetActive(false);
    }

    public void BuyProductID(string productId) //상품ID로 구매시도
    {
        if (IsInitialized() == true)
        {
            // WithID can give null for an unknown ID. That case and an unavailable product are
            // only logged.
            var product = StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log("구매 시도 : " + product.definition.id);
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
                StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("구매 시도 불가 : " + productId);
            }
        }
    }

    public void RestorePurchase()  //애플 구매 기록 복구,, 구매성공+영수증처리 까지 완료돼야 복구목록이 넘어옴
    {
        if (IsInitialized() == true)
        {
            Debug.Log("구매 복구 시도");

            // Uses the Apple extension. The callback only logs the result, and the overlay is
            // hidden at once without waiting for it.
            var extensions = ExtensionProvider.GetExtension<IAppleExtensions>();
            extensions.RestoreTransactions((Result) =>
            {
                Debug.Log("구매 복구 시도 결과 - " + Result.ToString());
            });
            mpMainUI.mpIAPBackGround.gameObject.SetActive(false);
        }
    }

    public bool HadPurchased(string productId)  //이전에 구매한 적이 있는지 확인
    {
        if (IsInitialized() == false)
        {
            return false;
        }

        // Gives false when the ID is unknown, because the null-conditional yields null, or when
        // the product has no receipt.
        return StoreController.products.WithID(productId)?.hasReceipt ?? false;
    }
}
