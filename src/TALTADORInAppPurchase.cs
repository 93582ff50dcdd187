/*
 * Sets up Unity IAP from the default product catalog, buys products on request and records each
 * purchase as an unlock flag in PlayerPrefs. Start registers every catalog product and starts
 * initialization. The store then calls OnInitialized, which keeps the controller and extensions
 * and restores earlier purchases. Each delivered purchase goes through ProcessPurchase, which logs
 * analytics, stores 99 under the product ID and raises OnPurchaseComplete.
 * TALTADORResource.IsLocked reads those flags, and the AllProducts flag unlocks every group.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class TALTADORInAppPurchase : MonoBehaviour, IStoreListener
{
  private UnityEngine.Purchasing.ProductCatalog m_Catalog;

  /// <summary>
  /// The product ID whose purchase unlocks all groups. Every resource's IsLocked also checks its
  /// flag.
  /// </summary>
  public static readonly string AllProducts = "clay.all.products";

  // Unity IAP objects 
  protected IStoreController m_StoreController;
  protected IExtensionProvider m_StoreExtensionProvider;


  /// <summary>
  /// Raised with the product ID after the unlock flag is saved, so listeners already see that
  /// resource as unlocked.
  /// </summary>
  public event System.Action<string> OnPurchaseComplete;

  public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
  {
    m_StoreController = controller;
    m_StoreExtensionProvider = extensions;
    // Restoring right after setup lets earlier Apple or Windows Store purchases come back through
    // ProcessPurchase, which rewrites their unlock flags.
    RestorePurchases();
  }

  public IStoreController Controller
  {
    get { return m_StoreController; }
  }

  public void OnInitializeFailed(InitializationFailureReason error)
  {
    Debug.Log ("OnInitializeFailed");
  }

  public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
  {
    Debug.Log ("Pruchase failed");
  }

  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
  {

    if (e.purchasedProduct.definition.id != AllProducts) 
    {
      TALTADORAnalytics.LogPurchaseOneGroup(e.purchasedProduct.definition.id);
    }
    else 
    {
      TALTADORAnalytics.LogPurchaseAllGroups();
    }

    // 99 is the value IsLocked tests for. Save writes it to disk at once rather than waiting for
    // the application to quit.
    PlayerPrefs.SetInt(e.purchasedProduct.definition.id, 99);
    PlayerPrefs.Save();

    if(OnPurchaseComplete != null)
    {
      OnPurchaseComplete(e.purchasedProduct.definition.id);
    }

    Debug.Log ("Pruchase res:"+e.purchasedProduct.definition.id);

    // Return a flag indicating wither this product has completely been received, or if the application needs 
    // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
    // and when that save is delayed. 
    return PurchaseProcessingResult.Complete;
  }

  public bool IsInitialized
  {
    // Both fields are set together only in OnInitialized, so this stays false until initialization
    // succeeds.
    get { return m_StoreController != null && m_StoreExtensionProvider != null; }
  }

  public void BuyAllProducts()
  {
    BuyProductID(AllProducts);
  }

  public void BuyProductID(string productId)
  {
    if (IsInitialized)
    {
      UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

      // WithID returns null for an ID that is not in the configured catalog.
      if (product != null && product.availableToPurchase)
      {
        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
        m_StoreController.InitiatePurchase(product);
      }
      else 
      {
        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
      }
    }
    else 
    {
      Debug.Log("BuyProductID FAIL. Not initialized.");
    }
  }

  public void RestorePurchases()
  {
    if (!IsInitialized)
    {
      Debug.Log("RestorePurchases FAIL. Not initialized.");
      return;
    }

    // Only Apple and Windows Store players request a restore; on other platforms this method does
    // nothing.
    if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
    {
      Debug.Log("RestorePurchases started ...");

      var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
      apple.RestoreTransactions((result) => {
        Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
      });
    }
    else if(Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86)
    {
      var ms = m_StoreExtensionProvider.GetExtension<IMicrosoftExtensions>();
      ms.RestoreTransactions();
    }
  }

  
  void Start ()
  {
    var module = StandardPurchasingModule.Instance();
    var builder = ConfigurationBuilder.Instance(module);
    m_Catalog = UnityEngine.Purchasing.ProductCatalog.LoadDefaultCatalog();

    foreach (var item in m_Catalog.allProducts)
    {
      // Products that have store-specific IDs are registered with an IDs map from each of those
      // IDs to its store name. The others use the catalog ID on every store.
      if (item.allStoreIDs.Count > 0)
      {
        var ids = new IDs();
        foreach (var storeID in item.allStoreIDs)
        {
          ids.Add(storeID.id, storeID.store);
        }
        builder.AddProduct(item.id, item.type, ids);
      }
      else
      {
        builder.AddProduct(item.id, item.type);
      }
    }


    // Initialization is asynchronous; its result arrives through OnInitialized or
    // OnInitializeFailed on this object.
    UnityPurchasing.Initialize(this, builder);
  }

  void Update()
  {
    
  }
}
