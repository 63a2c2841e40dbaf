/*
 * Checks that the Menu scene, loaded on a fresh engine, applies a saved language index and
 * challenge high score: Turkish text and logo, normal time scale, a leaderboard report and a
 * registered menu sound.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SessionTests : GameTest
{
    [Fact]
    public void MenuOpensWithTheLanguageAndReportsTheHighScore()
    {
        // The preferences must be set before LoadMenu, which loads the scene and steps one frame.
        PlayerPrefs.SetInt("language", 1);
        PlayerPrefs.SetInt("HighScoreChallengeMode", 250);

        LoadMenu();

        Assert.Equal("Turkish", Localization.instance.currentLanguage);
        Assert.Equal("logoTurkish", Get<UnityEngine.UI.Image>("Canvas/Logo").sprite.name);
        Assert.Equal(1f, Time.timeScale);
        // The score report is checked as text in the host's log.
        Assert.Contains("Social.ReportScore 250 LEADERBOARD_CHALLENGE_ID", Host.Log);
        Assert.Contains(GameObject.Find("MenuManager").GetComponent<AudioSource>(), GameObject.Find("SoundManager").GetComponent<SoundManager>().allAudioSourceThisScene);
    }
}
