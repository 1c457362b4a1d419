/*
 * Shows one in-app purchase package and forwards taps on this object's own Button to the package's
 * Buy. Start fills in the name, content, bonus tag and price once. For paid packages, a coroutine
 * then replaces the dollar price with the store's localized price string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackIap : MonoBehaviour
{
    public TheEnumManager.IAP_PACKAGE eIapPack;
    IAPdata m_IapData;
    [SerializeField] Text txtPackName;
    [SerializeField] Text txtContent;
    [SerializeField] Text txtPrice;
    [SerializeField] Text txtSellOff;
    Button buBuy;
    // Start is called before the first frame update
    void Start()
    {
        m_IapData = TheDataManager.Instance.m_IapMananger.GetIapPack(eIapPack);
        // The Button must sit on the same GameObject as this component.
        buBuy = GetComponent<Button>();
        txtPackName.text = m_IapData.strName;
        txtContent.text = m_IapData.strContent;

        buBuy.onClick.AddListener(() => { Buy(); });

        // A sell-off of 0 hides the tag. A value of 20 shows "+20%".
        if (m_IapData.iSellOff == 0)
        {
            txtSellOff.text = "";
        }
        else
        {
            txtSellOff.text = "+" + m_IapData.iSellOff.ToString() + "%";
        }
        if (eIapPack == TheEnumManager.IAP_PACKAGE.TripleCoin_Ads)
        {
            txtPrice.text = "视频免费领取";
        }
        else
        {
            // Shown before the coroutine sets the store price. For example, fDollarPrice 1.99
            // appears as "1.99 $".
            txtPrice.text = m_IapData.fDollarPrice.ToString() + " $";
            StartCoroutine(IeSetup());
        }
    }
    IEnumerator IeSetup()
    {
        // Looks up the product by strIdKeyStore in the store controller's product list and reads
        // its localized price string.
        string _localPrice = InAppPurchaseManager.m_StoreController.products.WithID(m_IapData.strIdKeyStore).metadata.localizedPriceString;
        yield return new WaitUntil(() => { return _localPrice != ""; });
        txtPrice.text = _localPrice;
    }
    private void Buy()
    {
        m_IapData.Buy();
        // The ads package also closes the shop popup after starting its purchase.
        if (eIapPack == TheEnumManager.IAP_PACKAGE.TripleCoin_Ads)
        {
            TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.shop);
        }
    }
}
