using UnityEngine;

public class TestSetGameInfo : MonoBehaviour {

    public GameInfo.GameMode mode;
    public GameInfo.LevelRegion region;
    public int level;

    public void SetInfo()
    {
        GameInfo gm = GetComponent<GameInfo>();
        gm.SelectedGameMode = mode;
        gm.SelectedLevelRegion = region;
        gm.SelectedLevel = level;
    }

}
