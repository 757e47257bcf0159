/*
 * Connects the game to Unity IAP. On Start it builds a catalog from the inspector-filled product
 * list, mapping each entry's name to its Apple and Google store IDs, and initializes purchasing
 * with itself as the listener. The store controller and extension provider arrive in OnInitialized
 * and are kept in static fields. Purchase and restore check that these are set and do nothing
 * otherwise. Completed purchases go to GlobalController.CheckPurchase and then to subscribed
 * handlers. Prices are read from store metadata, both for display and for a validity check.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;



public class PurchaseHandler : MonoBehaviour, IStoreListener
{

    public static PurchaseHandler current;

    // Unity IAP objects
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    
    /// <summary>
    /// Static event shared by every instance; ProcessPurchase clears it after firing, so a
    /// subscriber added with AddOnPurchaseOk hears at most one purchase and must subscribe again.
    /// </summary>
    private static event onPurchaseOk onPurchaseOkHendler;

    public Action<string> onPurchaseFailed;

    private static Action<bool> restoreResult;

    public delegate void onPurchaseOk(string key);    

    public List<ProductDescription> products;

    [Serializable]
    public struct ProductDescription
    {
        public string name;
        public string androidId;
        public string appleId;
        public ProductType productType;
    }

    public void AddOnPurchaseOk(onPurchaseOk proc)
    {
        onPurchaseOkHendler += proc;
    }

    public void DelOnPurchaseOk(onPurchaseOk proc)
    {
        onPurchaseOkHendler -= proc;
    }    
    

    void Start()
	{
        current = this;
		
		// The static controller outlives this instance, so a later handler skips reinitializing
		// once the store is set.
		if (m_StoreController == null) {
            
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (var p in products)
            builder.AddProduct(p.name, p.productType, new IDs
            {
                { p.appleId, AppleAppStore.Name },
                { p.androidId, GooglePlay.Name },
            });

        UnityPurchasing.Initialize(this,builder);
    }

    private bool IsInitialized()
    {
        
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Purchase(string SKU)
    {
        BuyProductID(SKU);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {          
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }

    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }

        // Restoring is attempted only on Apple platforms; on other platforms the call does
        // nothing.
        if (Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();            
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                if (result)
                    ScenesLoader.LoadScene("difficultyMenu");
            });
        }
    }
    

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("OnInitializeFailed");
    }

    public string GetCost(string productId)
    {
        if(m_StoreController != null)
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null)
            {
                var cost = string.Empty;
                // A zero price is shown as "0" instead of the localized string; a priced item
                // returns its store-formatted text.
                if (product.metadata.localizedPrice == 0)
                {
                    cost = "0";
                }
                else
                {
                    cost = product.metadata.localizedPriceString;
                }
                return cost;
            }
            else
            {
                Debug.LogError("product not found");
            }
        }

        // Returned when the store is not initialized or the product is not found.
        return "0.01";
    }

    /// <summary>
    /// True only when the store is initialized and every listed product costs more than 0.01 in
    /// local currency; a single product priced at 0.01 makes the result false.
    /// </summary>
    public bool checkValidCost(params string[] productsId)
    {
        if(m_StoreController != null)
        {
            for (var i = 0; i < productsId.Length; i++)
            {
                var product = m_StoreController.products.WithID(productsId[i]);
                if (product.metadata.localizedPrice <= 0.01m)
                {
                    return false;
                }
            }

            return true;
        }
        return false;
        
    }
    
    
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        GlobalController.current.CheckPurchase(args.purchasedProduct.definition.id);
        if (onPurchaseOkHendler != null)
        {
            onPurchaseOkHendler(args.purchasedProduct.definition.id);
        }
        onPurchaseOkHendler = null; 
        
        // Complete tells Unity IAP the purchase is finished and needs no later confirmation.
        return PurchaseProcessingResult.Complete;
    }

    //You dont need mind on this
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (onPurchaseFailed != null)
        {
            onPurchaseFailed.Invoke(product.definition.id);
        }
        // Cleared after one call, like the success event, so an assigned failure callback fires at
        // most once.
        onPurchaseFailed = null;
    }
}
