using UnityEngine;

/// <summary>
/// Plays the music through scene loads and mutes or unmutes it by the "music" pref.
/// </summary>
public class MusicManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        ControllingPrefs();
    }

    public void ControllingPrefs()
    {
        int musicPrefs = PlayerPrefs.GetInt("music");

        if (musicPrefs == 0)
        {
            GetComponent<AudioSource>().mute = true;
        }
        if (musicPrefs == 1)
        {
            GetComponent<AudioSource>().mute = false;
        }
    }
}
