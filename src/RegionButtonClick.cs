/*
 * Handles a click on a region button. It records the chosen region in GameInfo, shows that
 * region's platform preview, switches from the region menu to the level menu and reports region
 * achievements.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RegionButtonClick : MonoBehaviour, IPointerClickHandler
{
    GameInfo gameInfo;
    [SerializeField]
    GameObject levelMenuObject, regionMenuObject;
    [SerializeField]
    GameInfo.LevelRegion RegionName;
    AudioSource menuClickSoundSource;
    [SerializeField]
    GameObject platformTypeParent;

    void OnEnable()
    {
        // The lookups repeat on every enable, not only once.
        AccessGameObject();
    }

    void AccessGameObject()
    {
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        menuClickSoundSource = GameObject.Find("MenuManager").GetComponent<AudioSource>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        menuClickSoundSource.Play();

        gameInfo.SelectedLevelRegion = RegionName;
        // Uses the enum value as a child index, so the children of platformTypeParent must be
        // ordered the same way as GameInfo.LevelRegion.
        platformTypeParent.transform.GetChild((int)RegionName).gameObject.SetActive(true);

        levelMenuObject.SetActive(true);
        regionMenuObject.SetActive(false);

        UnlockAchievement();
    }

    /// <summary>
    /// Only Asphalt and Snowy have achievements; other regions report nothing.
    /// </summary>
    void UnlockAchievement()
    {
        if (gameInfo.SelectedLevelRegion == GameInfo.LevelRegion.Asphalt)
        { Social.ReportProgress("ACHIEVEMENT_ASPHALT_ID", 100.0, (bool success) => { }); }
        if (gameInfo.SelectedLevelRegion == GameInfo.LevelRegion.Snowy)
        {Social.ReportProgress("ACHIEVEMENT_SNOWY_ID", 100.0, (bool success) => { }); }
    }

}
