/*
 * Copies the mode, region and level set in the inspector into the GameInfo on the same object when
 * SetInfo is called.
 */
using UnityEngine;

public class TestSetGameInfo : MonoBehaviour {

    public GameInfo.GameMode mode;
    public GameInfo.LevelRegion region;
    public int level;

    public void SetInfo()
    {
        GameInfo gameInfo = GetComponent<GameInfo>();
        gameInfo.SelectedGameMode = mode;
        gameInfo.SelectedLevelRegion = region;
        gameInfo.SelectedLevel = level;
    }

}
