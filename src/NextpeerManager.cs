using UnityEngine;

/// <summary>
/// Joins the tournament service to the game: a tournament that starts opens the Game, and the
/// final score goes back to it. Lives through scene loads.
/// </summary>
public class NextpeerManager : MonoBehaviour
{
    public int GameId { get; set; }

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        Nextpeer.TournamentStarted += TournamentStarted;
    }

    void OnDestroy()
    {
        Nextpeer.TournamentStarted -= TournamentStarted;
    }

    void TournamentStarted(int gameId)
    {
        GameInfo gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();

        GameId = gameId;
        gameInfo.PlayedGameValue = 1;
        gameInfo.TemporaryScore = 0;
        Application.LoadLevel("Game");
    }

    public void FinishNextpeer(int score)
    {
        Nextpeer.ReportScoreForCurrentTournament((uint)score);
        Application.LoadLevel("Menu");
    }
}
