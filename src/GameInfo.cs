using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Keeps the player's choices from the Menu into the Game and back, so it lives through scene loads.
/// </summary>
public class GameInfo : MonoBehaviour
{
    public enum GameMode { LevelMode, ChallengeSinglePlayer, ChallengeMultiPlayer }

    public enum LevelRegion { Grass, Asphalt, Snowy }

    public GameMode SelectedGameMode { get; set; }

    public LevelRegion SelectedLevelRegion { get; set; }

    public int SelectedLevel { get; set; }

    public ObscuredInt TemporaryScore { get; set; }   // running score of a challenge

    public int PlayedGameValue { get; set; }          // round of a challenge with others, from 1

    public bool VideoAdsWatched { get; set; }

    public bool MaxLevelMenu { get; set; }            // open the Menu on the region menu

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }
}
