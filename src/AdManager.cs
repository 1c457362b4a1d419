using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AdManager : SingletonMonoBehaviour <AdManager>
{
    public ChannelType CurrentChannel = ChannelType.ChannelType_Nothing;

    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    System.Action onAdPlayed;

    private float switchBannerTime = 15.0f;
	private bool switchBannerStart = false;
	private float switchBannerTimer = 15.0f;

	private float switchNative1Time = 10.0f;
	private bool switchNative1Start = false;
	private float switchNative1Timer = 10.0f;
	private bool native1Block = false;

    private float switchNative2Time = 30.0f;
    private bool switchNative2Start = false;
    private float switchNative2Timer = 30.0f;

    private bool bannerIsOpened;
    private bool native2IsOpened;


    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        StartCoroutine(InitAd());
    }

	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
        {
#if UNITY_ANDROID
            Quit();
#endif
        }

        if (switchBannerStart && (Time.time - switchBannerTimer) >= switchBannerTime) {
			switchBannerTimer = Time.time;
			PlayBanner ();
		}

		if (switchNative1Start && (Time.time - switchNative1Timer) >= switchNative1Time) {
			native1Block = false;
		}

        if (switchNative2Start && (Time.time - switchNative2Timer) >= switchNative2Time)
        {
            switchNative2Timer = Time.time;
            PlayNative2();
        }
    }

	public IEnumerator InitAd()
	{
        yield return new WaitForSeconds(3.0f);
		PlayBanner ();
		switchBannerStart = true;
		switchBannerTimer = Time.time;
        PlayNative2();
        switchNative2Start = true;
        switchNative2Timer = Time.time;
    }

	public void GetChannel(string channel) {
		CurrentChannel = (ChannelType) int.Parse (channel);
	}

	public void Quit(){
		jo.Call ("Quit");
	}

	public void PlayBanner(){
        if (!bannerIsOpened)
        {
            jo.Call("PlayBanner");
        }
    }

	public void OnBannerPlayed(){
		switchBannerStart = false;
        bannerIsOpened = true;
    }

	public void OnBannerClosed(){
		switchBannerStart = true;
		switchBannerTimer = Time.time;
        bannerIsOpened = false;
    }

	public void PlayNative1(){
        if (!native1Block && !native2IsOpened)
        {
            jo.Call("PlayNative1");
        }
	}

	public void OnNative1Played(){
		switchNative1Start = false;
	}

	public void OnNative1Closed(){
		switchNative1Start = true;
		switchNative1Timer = Time.time;
		native1Block = true;
	}

	public void PlayNative2(){
        if (native2IsOpened)
        {
            jo.Call("CloseNative2");
        }
		jo.Call ("PlayNative2");
	}

	public void OnNative2Played(){
		switchNative2Start = false;
        native2IsOpened = true;
    }

	public void OnNative2Closed(){
		switchNative2Start = true;
		switchNative2Timer = Time.time;
        native2IsOpened = false;
    }

	public void PlayRewardVideo(System.Action onAdPlayed)
	{
        this.onAdPlayed = onAdPlayed;
		jo.Call ("PlayRewardVideo");
	}

	public void OnRewardVideoPlayed()
	{
		onAdPlayed.Invoke();
	}

    public int fullscreenVideoTimes = 0;
    public bool PlayFullScreenVideo()
	{
        if(CurrentChannel == ChannelType.ChannelType_Mi)
        {
            fullscreenVideoTimes++;
            if (fullscreenVideoTimes == 3)
            {
                fullscreenVideoTimes = 0;
                jo.Call("PlayFullScreenVideo");
                return true;
            }
        }
        return false;
    }

    public void MoreGames(){
		jo.Call ("MoreGames");
	}

	public void Agreedment(){
		jo.Call ("Agreedment");
	}
}
