// Plain stand-in for the Nextpeer tournament service: not the real package. LaunchDashboard
// starts a tournament at once with a random game id and tells TournamentStarted's listeners;
// each call logs one line.
using System;

public static class Nextpeer
{
    static readonly Random ids = new Random();

    /// <summary>Raised with the game id when a tournament starts.</summary>
    public static event Action<int> TournamentStarted;

    public static void LaunchDashboard()
    {
        int gameId = ids.Next(1, 1000000);
        Host.Write("Nextpeer.LaunchDashboard: tournament " + gameId + " starts");
        TournamentStarted?.Invoke(gameId);
    }

    public static void ReportScoreForCurrentTournament(uint score)
    {
        Host.Write("Nextpeer.ReportScoreForCurrentTournament " + score);
    }

    internal static void Reset() { TournamentStarted = null; }
}
