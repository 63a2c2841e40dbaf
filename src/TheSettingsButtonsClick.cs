/*
 * Handles the settings panel buttons. Each one writes a preference to PlayerPrefs, then raises an
 * event that makes SettingsControlling read the values again and redraw. Music and sound changes
 * also tell their audio managers.
 */
using UnityEngine;

public class TheSettingsButtonsClick : MonoBehaviour
{
    SettingsControlling settingsControl;
    MusicManager musicManager;
    SoundManager soundManager;
    AudioSource clickSoundSource;

    //Multiple buttons to make it event system for the song.
    delegate void settingControl();
    /// <summary>
    /// The handlers run in the order they were added: preferences are read first, then the UI is
    /// redrawn.
    /// </summary>
    event settingControl OnSettingControl;


    void Start()
    {
        AccessGameObject();
        // Runs after AccessGameObject, because the subscriptions need settingsControl.
        SetField();
    }

    void AccessGameObject()
    {
        settingsControl = GetComponent<SettingsControlling>();
        musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        if (GetComponent<SettingsControlling>().InGameSettingsMenu)
        {
            // The click sound comes from GameManager in the in-game menu and from MenuManager in
            // the main menu.
            clickSoundSource = GameObject.Find("GameManager").GetComponent<AudioSource>();

        }
        else
        {
            clickSoundSource = GameObject.Find("MenuManager").GetComponent<AudioSource>();
        }

    }

    void SetField()
    {
        //Multiple buttons to make it event system for the song.
        OnSettingControl += settingsControl.PrefsControlling;
        OnSettingControl += settingsControl.UIControl;
    }

    //BUTTON CLICK FUNCTIONS

    public void MusicButtonClick()
    {
        clickSoundSource.Play();

        // Toggles the value: 0 becomes 1, and any other value becomes 0.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            PlayerPrefs.SetInt("music", 1);
        }

        else
        {
            PlayerPrefs.SetInt("music", 0);
        }

        OnSettingControl();
        musicManager.ControllingPrefs();
    }

    public void SoundButtonClick()
    {
        clickSoundSource.Play();

        if (PlayerPrefs.GetInt("sound") == 0)
        {
            PlayerPrefs.SetInt("sound", 1);
        }

        else
        {
            PlayerPrefs.SetInt("sound", 0);
        }

        // Here the sound manager reads the new value before the panel redraws; the music handler
        // does it the other way round.
        soundManager.ControllingPrefs();
        OnSettingControl();
    }

    public void EnglishLangButtonClick()
    {
        clickSoundSource.Play();

        PlayerPrefs.SetInt("language", 0);
        // The preference and the active localization language are set together, so they stay
        // matched.
        Localization.instance.currentLanguage = "English";
        OnSettingControl();
    }

    public void TurkishLangButtonClick()
    {
        clickSoundSource.Play();

        PlayerPrefs.SetInt("language", 1);
        Localization.instance.currentLanguage = "Turkish";
        OnSettingControl();
    }

    public void UnitMetricButtonClick()
    {
        clickSoundSource.Play();
        PlayerPrefs.SetInt("unit", 0);
        OnSettingControl();
    }

    public void UnitUSButtonClick()
    {
        clickSoundSource.Play();
        PlayerPrefs.SetInt("unit", 1);
        OnSettingControl();
    }

    public void ExitButtonClick()
    {
        clickSoundSource.Play();

        gameObject.SetActive(false);
    }
}
