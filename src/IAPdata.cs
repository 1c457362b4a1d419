/*
 * Describes a coin pack whose Get adds its coins. Buy plays an ad, and when the ad's callback
 * fires it grants the free-coin pack looked up through the IAP manager, whichever pack this asset
 * is.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "New IAP")]
public class IAPdata : ScriptableObject{
	
	public TheEnumManager.IAP_PACKAGE eIapPackage;

	public string strName;
	public string strContent;
	public string strIdKeyStore;
	public float fDollarPrice;
	public int iSellOff;
	public int iCoinToAdd;


    public string strLocalPrice
    {
        get
        {
            return "0.99$";
        }
    }
		
	public void Buy()
    {
            AndroidInterface.Instance.PlayAd(() => {
                TheDataManager.Instance.m_IapMananger.GetIapPack(TheEnumManager.IAP_PACKAGE.pack_FreeCoin).Get();
            });
    }
		
	public void Get(){
        
		
		TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
		// Coins are saved before the update event is posted, so listeners read the new total.
		TheDataManager.Instance.THE_DATA_PLAYER.iCoin +=iCoinToAdd;
		TheDataManager.Instance.SaveDataPlayer();

		TheEventManager.PostGameEvent_OnUpdateInfo();
		
	}
	
}
