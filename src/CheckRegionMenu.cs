/*
 * Shows the star totals of three regions and uses them to lock or unlock the next region's button.
 * OnEnable runs CheckRegionStars for Grass, Asphalt and Snowy, each with the text at the matching
 * index of regionStarsText. Each call adds up ten stored per-level star counts, writes the total
 * out of 30, and for the first two regions restyles the following region's button under
 * Mask/Panel.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

//Check 3 different region stars and actives/disables related buttons by drawing
public class CheckRegionMenu : MonoBehaviour {
    #region Fields
    [SerializeField]
    private Sprite lockedButtonSprite;
    [SerializeField]
    private Sprite unlockedButtonSprite;
    [SerializeField]
    private Text[] regionStarsText;
    #endregion

    #region Awake/Start/Update/Enable Methods
    private void Start () { }
    private void Update () { }
    /// <summary>
    /// Runs on every enable, so stars saved while the menu was hidden show when it reopens;
    /// regionStarsText needs at least three entries.
    /// </summary>
    private void OnEnable() {
        CheckRegionStars("Grass", regionStarsText[0], 1, false);
        CheckRegionStars("Asphalt", regionStarsText[1], 2, false);
        CheckRegionStars("Snowy", regionStarsText[2], 3, true);
    }
    #endregion

    #region Regional Button Balance Controll
    /// <summary>
    /// Reads the keys regionName + "level" + 0..9 + "stars"; a level adds to levelsWithStars only
    /// when its stored value is nonzero.
    /// </summary>
    private void CheckRegionStars(string regionName, Text regionStarText, int regionIndex, bool lastRegion) {
        int levelsWithStars = 0, totalStars = 0;

        for (int counter = 0; counter < 10; counter++) {
            string level = regionName + "level" + counter + "stars";

            if (ObscuredPrefs.GetInt(level) != 0) {
                levelsWithStars += 1;
            }

            totalStars += ObscuredPrefs.GetInt(level);
        }

        regionStarText.text = totalStars + "/30";

        if (!lastRegion) {
            // The next region opens only when all ten levels have stars and the total reaches 24.
            // Ten levels with 27 stars unlock it; nine levels with 27 stay locked and show
            // "27/24".
            if (levelsWithStars == 10 && totalStars >= 24) {
                // Index + 1 picks the next region's button: Grass (1) drives Mask/Panel/2 and
                // Asphalt (2) drives Mask/Panel/3.
                string unlockPath = "Mask/Panel/" + (regionIndex + 1);
                GameObject unlockObject = this.transform.FindChild(unlockPath).gameObject;

                unlockObject.GetComponent<Button>().image.sprite = unlockedButtonSprite;
                unlockObject.GetComponent<RegionButtonClick>().enabled = true;
                unlockObject.transform.GetChild(0).gameObject.SetActive(true);
                unlockObject.transform.GetChild(1).gameObject.SetActive(true);
                unlockObject.transform.GetChild(2).gameObject.SetActive(false);
            } else {
                string lockPath = "Mask/Panel/" + (regionIndex + 1);
                GameObject lockObject = this.transform.FindChild(lockPath).gameObject;

                lockObject.GetComponent<Button>().image.sprite = lockedButtonSprite;
                lockObject.GetComponent<RegionButtonClick>().enabled = false;
                lockObject.transform.GetChild(0).gameObject.SetActive(false);
                lockObject.transform.GetChild(1).gameObject.SetActive(false);
                lockObject.transform.GetChild(2).gameObject.SetActive(true);
                lockObject.transform.GetChild(2).transform.GetChild(0).GetChild(1).GetComponent<Text>().text = totalStars + "/24";
            }
        }
    }
    #endregion
}
