/*
 * Joins the game to AdManager. WatchRewardedVideo plays a reward video and, once it has played,
 * grants the reward: the free-coin pack, or double gift coins through OnX2Coin.
 */
using UnityEngine;

public class TheAdsManager : SingletonMonoBehaviour<TheAdsManager>
{
    public enum REWARED_VIDEO { free_gem, x2_giftcoin }

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    public void WatchRewardedVideo(REWARED_VIDEO _kind)
    {
        AdManager.Instance.PlayRewardVideo(() =>
        {
            switch (_kind)
            {
                case REWARED_VIDEO.free_gem:
                    TheDataManager.Instance.m_IapMananger.GetIapPack(TheEnumManager.IAP_PACKAGE.pack_FreeCoin).Get();
                    break;
                case REWARED_VIDEO.x2_giftcoin:
                    TheEventManager.PostGameEvent_OnX2Coin();
                    break;
            }
        });
    }

    public bool isReadyRewardedVideoAd()
    {
        return AdManager.Instance != null;
    }

    public void ShowFullAds()
    {
        AdManager.Instance.PlayFullScreenVideo();
    }
}
