using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the audio sources of the scene and mutes or unmutes all but the music by the "sound" pref.
/// </summary>
public class SoundManager : MonoBehaviour
{
    [HideInInspector]
    public List<AudioSource> allAudioSourceThisScene = new List<AudioSource>();

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        ChangedScene();
    }

    public void ChangedScene()
    {
        allAudioSourceThisScene = new List<AudioSource>(FindObjectsOfType<AudioSource>());
        ControllingPrefs();
    }

    public void ControllingPrefs()
    {
        int soundPrefs = PlayerPrefs.GetInt("sound");

        for (int i = 0; i < allAudioSourceThisScene.Count; i++)
        {
            if (allAudioSourceThisScene[i].gameObject.name != "MusicManager")
                allAudioSourceThisScene[i].mute = soundPrefs == 0;
        }
    }
}
