/*
 * Keeps the player's data across scenes. Awake loads it from PlayerPrefs as JSON, or starts a new
 * one with its defaults when nothing was saved; SaveDataPlayer writes it back.
 */
using UnityEngine;

public class TheDataManager : SingletonMonoBehaviour<TheDataManager>
{
    public enum MODE { Debug, Realse }

    private const string KEY_DATA_PLAYER = "DATA_PLAYER";

    public MODE eMode;
    public DataPlayer THE_DATA_PLAYER;
    public IapManager m_IapMananger;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        if (PlayerPrefs.HasKey(KEY_DATA_PLAYER))
            THE_DATA_PLAYER = JsonUtility.FromJson<DataPlayer>(PlayerPrefs.GetString(KEY_DATA_PLAYER));
        else
            THE_DATA_PLAYER = new DataPlayer();
    }

    public void SaveDataPlayer()
    {
        PlayerPrefs.SetString(KEY_DATA_PLAYER, JsonUtility.ToJson(THE_DATA_PLAYER));
        PlayerPrefs.Save();
    }
}
