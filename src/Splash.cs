/*
 * Loads the menu scene one second after Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    void Awake()
    {
        Invoke("GoToMenu", 1.0f);
    }

    void GoToMenu()
    {
        SceneManager.LoadScene((int)TheUiManager.SCENE.Menu);
    }
}
