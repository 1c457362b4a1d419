using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests
{
    [Fact]
    public void Start_OpensTheMenuAfterOneSecond_WithTheManagersMadeOnce()
    {
        var play = new Play();
        play.Wait(0.9f);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        play.Wait(0.3f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Single(Object.FindObjectsOfType<TheDataManager>());
        play.Click("buCampaign").Wait(0.2f);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.Single(Object.FindObjectsOfType<TheUiManager>());
        Assert.Empty(Engine.Errors);
    }
}
