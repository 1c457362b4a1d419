/*
 * Runs the level-complete popup each time it is enabled. It advances the saved level, credits gift
 * coins computed from the level score, records a beaten high score, saves, and starts IeAnimation.
 * The coroutine counts up the best score and coin texts on unscaled time. It then enables continue
 * and menu, plus the double-coin button if a rewarded video is ready. Continue and menu do nothing
 * until then, guarded by bCanClickButton. HandleX2Giftcoin is subscribed to OnX2Coin only while
 * the popup is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Victory : MonoBehaviour
{
    [SerializeField]
    private Button buContinue;
    [SerializeField]
    private Button buWatchAds;
    [SerializeField]
    private Button buMenu;
    [SerializeField]
    private Text   txtLevel;
    [SerializeField]
    private Text   txtScore;
    [SerializeField]
    private Text   txtBest;
    [SerializeField]
    private Text   txtCoinGift;
    [SerializeField]
    private GameObject   m_animatorPopup;
    [SerializeField]
    private GameObject objRay;
    [SerializeField]
    private GameObject objHighscoreIcon;

    private int iCoinGift;
    private bool bNewHighscore;
    private int  iOldHighscore;
    private int  iNewHighscore;
    private bool bCanClickButton;
    private Color m_ColorButtonText;

    #region MONOBEHAVIOUR

    // Use this for initialization
    private void Start()
    {
        // Start runs once per object, so these listeners are added once, while OnEnable repeats
        // the popup setup on every show.
        buContinue.onClick.AddListener(() => SetButton(buContinue));
        buWatchAds.onClick.AddListener(() => SetButton(buWatchAds));
        buMenu.onClick.AddListener(() => SetButton(buMenu));

        AndroidInterface.Instance.GameFinish();
    }

    private void SetButton(Button _bu)
    {
        if(_bu == buContinue)
        {
            // Ignored until IeAnimation finishes and sets bCanClickButton.
            if(!bCanClickButton)
                return;
            
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Gameplay);

            // CURRENT_LEVEL was already incremented in OnEnable. Finishing level 3 makes it 4, so
            // a full-screen ad is shown on leaving.
            if(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL > 3)
            {
                TheAdsManager.Instance.ShowFullAds(); 
            }
        }
        else if(_bu == buWatchAds)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheAdsManager.Instance.WatchRewardedVideo(TheAdsManager.REWARED_VIDEO.x2_giftcoin);

            // Hidden at once, so the reward video cannot be requested a second time from this
            // popup.
            buWatchAds.gameObject.SetActive(false);
        }
        else if(_bu == buMenu)
        {
            if(!bCanClickButton)
                return;

            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Menu);

            if(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL > 3)
            {
                TheAdsManager.Instance.ShowFullAds();
            }
        }
    }

    private void OnEnable()
    {
        // Incremented before anything reads it, which is why the level label shows CURRENT_LEVEL -
        // 1, the level just cleared.
        TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL++;

        objHighscoreIcon.SetActive(false);
        objRay.SetActive(false);

        buWatchAds.gameObject.SetActive(false);

        // setup canClick button
        m_ColorButtonText = buContinue.GetComponentInChildren<Text>().color;
        buContinue.image.color = Color.gray;
        buMenu.image.color = Color.gray;
        buContinue.GetComponentInChildren<Text>().color = Color.gray;
        buMenu.GetComponentInChildren<Text>().color = Color.gray;

        bCanClickButton = false;

        TheEventManager.OnX2Coin += HandleX2Giftcoin;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);

        // setup coin gift
        iCoinGift = GameMath.CalcGiftcoin(TheLevel.Instance.iPlayerScore);
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin += iCoinGift;

        bNewHighscore = false;
        txtCoinGift.text = "";
        txtLevel.text = "关卡 " + (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL - 1).ToString();
        txtBest.text = "最佳: " + TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE; 
        txtScore.text = "得分: " + TheLevel.Instance.iPlayerScore;
        

        // The comparison is strict, so an equal score is not a new best. txtBest above still shows
        // the old best when this runs.
        if(TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE < TheLevel.Instance.iPlayerScore)
        {
            iOldHighscore = TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE;
            iNewHighscore = TheLevel.Instance.iPlayerScore;
            TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE = iNewHighscore;

            bNewHighscore = true;
        }

        TheDataManager.Instance.SaveDataPlayer();

        StartCoroutine(IeAnimation());
    }

    private IEnumerator IeAnimation()
    {
        int _stepToAdd;
        if(bNewHighscore)
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the sequence keeps running even if
            // time scale is zero.
            yield return new WaitForSecondsRealtime(0.5f);
            objHighscoreIcon.SetActive(true);
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_highscore);
            yield return new WaitForSecondsRealtime(1f);

            int iTotalScore = iNewHighscore - iOldHighscore;
            // Counts up from the old best in ten ticks of a tenth of the gain. Integer division can
            // fall short: a gain of 1235 gives steps of 123 that reach 1230, so the exact best is
            // written after the loop.
            int _stepScore = iTotalScore / 10;

            _stepToAdd = 0;
            for(int i = 0; i < 10; i++)
            {
                if(_stepToAdd >= iTotalScore)
                    break;

                _stepToAdd += _stepScore;

                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_step_coin);
                txtBest.text = "最佳: " + (iOldHighscore + _stepToAdd).ToString();
                yield return new WaitForSecondsRealtime(0.08f);
            }

            txtBest.text = "最佳: " + iNewHighscore.ToString();
        }

        yield return new WaitForSecondsRealtime(0.5f);


        int _stepJump = 20;
        // Uses up to 20 ticks of iCoinGift / ticks coins each. 150 coins gives steps of 7 reaching
        // 140 before the final text shows 150. 12 coins gives 12 ticks of 1.
        if(iCoinGift <= _stepJump)
        {
            _stepJump = iCoinGift;
        }

        int _step = iCoinGift / _stepJump;
        int _coin = 0;
        _stepToAdd = 0;
        while(_stepToAdd < _stepJump)
        {
            // Once the running total reaches the gift, it is set to the gift and the loop ends
            // early.
            if(_coin < iCoinGift)
                _coin += _step;
            else
            {
                _coin = iCoinGift;
                break;
            }
                

            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_step_coin);
            txtCoinGift.text = "+" + _coin.ToString();
            yield return new WaitForSecondsRealtime(0.08f);

            _stepToAdd ++;
        }

        txtCoinGift.text = "+" + iCoinGift.ToString();
        yield return new WaitForSecondsRealtime(0.8f);
        TheEventManager.PostGameEvent_OnUpdateInfo();
        // Deactivating and reactivating the object makes its components run their disable and
        // enable again, which restarts anything that begins on enable.
        m_animatorPopup.SetActive(false);
        m_animatorPopup.SetActive(true);



        bCanClickButton = true;
        buContinue.image.color = Color.white;
        buMenu.image.color = Color.white;
        buContinue.GetComponentInChildren<Text>().color = m_ColorButtonText;
        buMenu.GetComponentInChildren<Text>().color = m_ColorButtonText;

        objRay.SetActive(true);

        // The double-coin button appears only if a rewarded video is ready at this moment.
        if(TheAdsManager.Instance.isReadyRewardedVideoAd())
            buWatchAds.gameObject.SetActive(true);
         else
            buWatchAds.gameObject.SetActive(false);

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);

        yield return new WaitForSecondsRealtime(0.2f);
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_victory);
    }

    private void HandleX2Giftcoin()
    {
        // The gift was already credited in OnEnable. Adding it again doubles the total reward, and
        // the label shows twice the gift.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin += iCoinGift;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        txtCoinGift.text = "+" + (iCoinGift * 2).ToString();
        TheEventManager.PostGameEvent_OnUpdateInfo();
    }

    private void OnDisable()
    {
        TheEventManager.OnX2Coin -= HandleX2Giftcoin;
    }

    #endregion
}
