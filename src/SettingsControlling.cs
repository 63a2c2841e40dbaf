/*
 * Draws the settings panel from the saved music, sound, unit and language preferences. SetField
 * finds the panel and the switch positions, PrefsControlling reads the values, and UIControl sets
 * sprites, switch positions and button colours. The last two are public so TheSettingsButtonsClick
 * can run them again after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsControlling : MonoBehaviour
{
    int musicPrefs, soundPrefs, unitPrefs, languagePrefs;
    Transform panelOBJ;
    Vector2 musicSwitchPos, soundSwitchPos;

    [SerializeField]
    Sprite[] switchButtonSprite;
    [SerializeField]
    Sprite[] switchButtonBackgroundSprite;
    [SerializeField]
    Color[] settingButtonsColors;
    [SerializeField]
    public bool InGameSettingsMenu;

    void Start()
    {
        SetField();
        PrefsControlling();
        UIControl();
    }

    void Update()
    {
    }

    void SetField()
    {
        // The in-game menu is itself the panel; the main-menu variant keeps its panel as its
        // second child.
        if (InGameSettingsMenu)
        {
            panelOBJ = this.transform;
        }
        else
        {
            panelOBJ = transform.GetChild(1).transform;
        }

        // The switch positions are captured once, so UIControl can change only x and keep the
        // original y.
        musicSwitchPos = panelOBJ.transform.GetChild(0).GetChild(0).transform.localPosition;
        soundSwitchPos = panelOBJ.transform.GetChild(1).GetChild(0).transform.localPosition;
    }

    public void PrefsControlling()
    {
        // A missing key reads as 0, so a fresh install shows music and sound off, metric units and
        // English.
        musicPrefs = PlayerPrefs.GetInt("music");
        soundPrefs = PlayerPrefs.GetInt("sound");
        unitPrefs = PlayerPrefs.GetInt("unit");
        languagePrefs = PlayerPrefs.GetInt("language");
    }

    /// <summary>
    /// Panel children are read by index: 0 is music, 1 is sound, 2 is units and 3 is language.
    /// Values other than 0 or 1 leave that control as it was.
    /// </summary>
    public void UIControl()
    {
        //Attention:In the UI animation makes it difficult to control the text. To avoid all the settings.

        //MUSIC
        //OFF
        if (musicPrefs == 0)
        {
            panelOBJ.transform.GetChild(0).GetComponent<Image>().sprite = switchButtonBackgroundSprite[0];
            panelOBJ.transform.GetChild(0).GetChild(0).GetComponent<Button>().image.sprite = switchButtonSprite[0];
            // An off switch uses sprite index 0 and sits at x -75; an on switch uses index 1 at x
            // 75.
            musicSwitchPos.x = -75;
            panelOBJ.transform.GetChild(0).GetChild(0).transform.localPosition = musicSwitchPos;
        }

        //ON
        if (musicPrefs == 1)
        {
            panelOBJ.transform.GetChild(0).GetComponent<Image>().sprite = switchButtonBackgroundSprite[1];
            panelOBJ.transform.GetChild(0).GetChild(0).GetComponent<Button>().image.sprite = switchButtonSprite[1];
            musicSwitchPos.x = 75;
            panelOBJ.transform.GetChild(0).GetChild(0).transform.localPosition = musicSwitchPos;
        }

        //SOUND
        //OFF
        if (soundPrefs == 0)
        {
            panelOBJ.transform.GetChild(1).GetComponent<Image>().sprite = switchButtonBackgroundSprite[0];
            panelOBJ.transform.GetChild(1).GetChild(0).GetComponent<Button>().image.sprite = switchButtonSprite[0];
            soundSwitchPos.x = -75;
            panelOBJ.transform.GetChild(1).GetChild(0).transform.localPosition = soundSwitchPos;
        }

        //ON
        if (soundPrefs == 1)
        {
            panelOBJ.transform.GetChild(1).GetComponent<Image>().sprite = switchButtonBackgroundSprite[1];
            panelOBJ.transform.GetChild(1).GetChild(0).GetComponent<Button>().image.sprite = switchButtonSprite[1];
            soundSwitchPos.x = 75;
            panelOBJ.transform.GetChild(1).GetChild(0).transform.localPosition = soundSwitchPos;
        }

        //UNIT
        //METRIC
        if (unitPrefs == 0)
        {
            // The selected button gets settingButtonsColors[1] and the other gets
            // settingButtonsColors[0].
            panelOBJ.transform.GetChild(2).GetChild(0).GetComponent<Button>().image.color = settingButtonsColors[1];
            panelOBJ.transform.GetChild(2).GetChild(1).GetComponent<Button>().image.color = settingButtonsColors[0];
        }

        //US
        if (unitPrefs == 1)
        {
            panelOBJ.transform.GetChild(2).GetChild(0).GetComponent<Button>().image.color = settingButtonsColors[0];
            panelOBJ.transform.GetChild(2).GetChild(1).GetComponent<Button>().image.color = settingButtonsColors[1];
        }

        //LANGUAGE
        //ENGLISH
        if (languagePrefs == 0)
        {
            panelOBJ.transform.GetChild(3).GetChild(0).GetComponent<Button>().image.color = settingButtonsColors[1];
            panelOBJ.transform.GetChild(3).GetChild(1).GetComponent<Button>().image.color = settingButtonsColors[0];
        }

        //TURKISH
        if (languagePrefs == 1)
        {
            panelOBJ.transform.GetChild(3).GetChild(0).GetComponent<Button>().image.color = settingButtonsColors[0];
            panelOBJ.transform.GetChild(3).GetChild(1).GetComponent<Button>().image.color = settingButtonsColors[1];
        }
    }
}
