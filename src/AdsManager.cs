using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Counts the finished games for the interstitial ad; lives through scene loads so the count survives reloads.
/// </summary>
public class AdsManager : MonoBehaviour
{
    [SerializeField]
    private int maxNumber;

    public int MaxNumber
    {
        get
        {
            return maxNumber;
        }
    }

    public int RemainingNumberForShowAds { get; set; }

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Shows an ad and counts again from 0; once it is over, loads the given level, if any.
    /// </summary>
    public void ShowInterstitialAd(int? level)
    {
        RemainingNumberForShowAds = 0;

        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            if (level != null)
                Application.LoadLevel((int)level);
        };
        Advertisement.Show("video", options);
    }
}
