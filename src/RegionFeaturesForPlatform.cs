/*
 * When the level starts, switches on the weather particles that match the region stored in
 * GameInfo. Asphalt gets leaf rain, Snowy gets snow, and any other region gets none.
 */
using UnityEngine;

public class RegionFeaturesForPlatform : MonoBehaviour
{
    GameInfo gameInfo;
    [SerializeField]
    GameObject snowyParticleObject, leafRainParticleObject;


    void Start()
    {
        AccessGameObject();
        SetupRegionFeatures();
    }

    void AccessGameObject()
    {
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();

    }

    void SetupRegionFeatures()
    {
        if (gameInfo.SelectedLevelRegion == GameInfo.LevelRegion.Asphalt)
            leafRainParticleObject.SetActive(true);

        if (gameInfo.SelectedLevelRegion == GameInfo.LevelRegion.Snowy)
            snowyParticleObject.SetActive(true);
    }
}
