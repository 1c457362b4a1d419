using UnityEngine;

public class AndroidInterface : SingletonMonoBehaviour <AndroidInterface>
{
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    System.Action onAdPlayed;

	public static bool contactUsControl = false;

    protected override void Awake() {
		base.Awake ();
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		DontDestroyOnLoad(gameObject);
		ContactUsControl ();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
		{
			#if UNITY_ANDROID
			Quit();
			#endif
		}
	}

	public void GameStart(){
		jo.Call ("GameStart");
	}

    public void GameFinish(){
		jo.Call ("GameFinish");
	}

    public void Quit(){
		jo.Call ("Quit");
	}

    public void PlayAd(System.Action onAdPlayed)
	{
        this.onAdPlayed = onAdPlayed;
		jo.Call ("PlayAd");
	}

    public void OnAdPlayed()
	{
		onAdPlayed.Invoke();
	}

	public void ContactUsControl(){
		contactUsControl = jo.Call<bool> ("ContactUsControl");
	}
}
