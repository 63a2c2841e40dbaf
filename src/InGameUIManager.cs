/*
 * Handles the in-game pause. ClickPauseButton shows the black panel and the pause menu, mutes
 * sounds and sets the time scale to 0. SoundControlling mutes or unmutes every audio source the
 * SoundManager lists for the scene, except those on an object named MusicManager, so music keeps
 * playing. The SoundManager is found in Start, which must run before either call.
 */
using UnityEngine;

using UnityEngine.UI;

public class InGameUIManager : MonoBehaviour {
    [SerializeField]
    private GameObject blackPanel;
    [SerializeField]
    private GameObject pauseMenu;

    private SoundManager soundManager;
    private TouchCameraMove touchCameraMove;

    // Use this for initialization
    void Start()
    {

        AccessGameObject();
    }

    private void AccessGameObject()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }

    public void ClickPauseButton()
    {
        blackPanel.SetActive(true);
        pauseMenu.SetActive(true);
        SoundControlling(true);
        Time.timeScale = 0;
    }

    public void SoundControlling(bool value)
    {
        for (int i = 0; i < soundManager.allAudioSourceThisScene.Count; ++i)
        {
            if (soundManager.allAudioSourceThisScene[i].gameObject.name != "MusicManager")
                soundManager.allAudioSourceThisScene[i].mute = value;
        }
    }
}
