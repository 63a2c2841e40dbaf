// Plain stand-in for the Google Play Games service: not the real package. Each call logs one line.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public class EventsClient
        {
            public void IncrementEvent(string eventId, uint stepsToIncrement)
            {
                Host.Write("PlayGames.IncrementEvent " + eventId + " " + stepsToIncrement);
            }
        }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public EventsClient Events { get; } = new EventsClient();
    }
}
