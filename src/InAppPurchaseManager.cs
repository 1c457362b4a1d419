/*
 * Starts Unity IAP with the IAP packs' store ids as consumable products and keeps the store
 * controller, from which ShopTrackIap reads each pack's store price. Nothing is bought through it.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaseManager : SingletonMonoBehaviour<InAppPurchaseManager>, IStoreListener
{
    public static IStoreController m_StoreController;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (IAPdata pack in TheDataManager.Instance.m_IapMananger.LIST_IAP)
        {
            builder.AddProduct(pack.strIdKeyStore, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP init failed: " + error);
    }
}
