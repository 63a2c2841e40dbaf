/*
 * Refreshes the level-select panel each time it is enabled: it shows the selected region's number,
 * resets each level button's three stars to empty, then fills stars from saved counts and locks or
 * unlocks buttons. Saved counts come from ObscuredPrefs under keys built from the region, the
 * level index and "stars", and a level after the first opens only when the level before it has a
 * nonzero count. OnEnable keeps the order lookups, fields, clearing, filling, because filling only
 * draws filled stars over an already cleared row.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class CheckLevelMenu : MonoBehaviour
{
    private GameInfo gameInfo;
    private Transform  levelButtonsPanelObject;

    [SerializeField]
    private Sprite emptyStarSprite, filledStarSprite,lockedRegionButtonSprite,unlockedRegionButtonSprite;

    private string selectedRegion;
    private Text levelValueTextObject;

    private void OnEnable()
    {
        AccessGameobject();
        SetField();
        ClearLevelButtonStars();
        CheckLevelButtonsStars();
    }

    private void AccessGameobject()
    {
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        // FindChild with a plain name looks only at direct children, so LevelValueText must be
        // one.
        levelValueTextObject = transform.FindChild("LevelValueText").GetComponent<Text>();
    }

    private void SetField()
    {
        selectedRegion = gameInfo.SelectedLevelRegion.ToString();                               //seçili Level(ör: city1)
        levelButtonsPanelObject = transform.GetChild(0).GetChild(0).transform;                  // LevelsMenu GameObject içindeki 2. GameObject-LevelButtonsPanel 
        // The region is used as an integer, so the first region shows as 1.
        levelValueTextObject.text = ((int)gameInfo.SelectedLevelRegion + 1).ToString();         //LevelsPanel içindeki LevelValueText
    }

    private void ClearLevelButtonStars()
    {
        for (int i = 0; i < levelButtonsPanelObject.childCount; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                string starsPath = levelButtonsPanelObject.name + "/" + levelButtonsPanelObject.GetChild(i).name + "/Stars"; //ör LevelsMenu/LevelButtonsPanel/LevelButton/Stars
                // The path starts with the panel's name and is resolved from the panel's parent,
                // leading back to this button's Stars; each Stars object needs at least three
                // children.
                Transform star =levelButtonsPanelObject.parent.FindChild(starsPath);
                star.GetChild(j).GetComponent<Image>().sprite = emptyStarSprite;
            }
        }
    }

    private void CheckLevelButtonsStars() //butonlara göre yıldız kontrol
    {
        for (int i = 0; i < levelButtonsPanelObject.transform.childCount; i++)  //butonan kadar for eğer alınan yıldız ve level buttondaki isim uyuşuyorsa
        {
            // Key example: with city1 as the region, the third button reads city1level2stars,
            // because the index is zero-based.
            string levelName = selectedRegion + "level" + i + "stars";         //----hangi region u oyuncunun (selectedregion) , level numarasını (i+1) ve yıldızlarını(stars)
            ObscuredInt totalLevelStars = ObscuredPrefs.GetInt(levelName);

            // A saved count above the number of Stars children throws when GetChild goes past the
            // last star.
            for (int j = 0; j < totalLevelStars; j++)                 //yıldızlara gidene kadar for döngüsü               
            {
                string starsPath = levelButtonsPanelObject.name + "/" + levelButtonsPanelObject.GetChild(i).name + "/Stars"; //ör LevelsMenu/LevelButtonsPanel/LevelButton/Stars
                Transform star = levelButtonsPanelObject.parent.FindChild(starsPath);
                star.GetChild(j).GetComponent<Image>().sprite = filledStarSprite;
            }

            // The first button is never locked or unlocked here and keeps its scene state.
            if(i!=0)
            {
                string previousLevelName = selectedRegion + "level" + (i-1) + "stars"; 
                ObscuredInt previousLevelStars = ObscuredPrefs.GetInt(previousLevelName);

                // A zero count for the previous level locks this one: not clickable, click script
                // off, locked sprite, and all its children hidden, stars included.
                if (previousLevelStars==0)
                {
                    levelButtonsPanelObject.transform.GetChild(i).GetComponent<Button>().interactable = false; //buton tıkalanmaz olsun
                    levelButtonsPanelObject.transform.GetChild(i).GetComponent<LevelButtonClick>().enabled = false;
                    levelButtonsPanelObject.transform.GetChild(i).GetComponent<Button>().image.sprite = lockedRegionButtonSprite;

                    for(int j=0; j<levelButtonsPanelObject.transform.GetChild(i).childCount; j++)
                    {
                        levelButtonsPanelObject.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);  //buton görünür olmasın
                    }
                }
                else
                {
                    // Unlocking sets all three back and shows the children again, since an earlier
                    // enable may have hidden them.
                    levelButtonsPanelObject.transform.GetChild(i).GetComponent<Button>().interactable = true; //buton tıklanabilir olsun
                    levelButtonsPanelObject.transform.GetChild(i).GetComponent<LevelButtonClick>().enabled = true;
                    levelButtonsPanelObject.transform.GetChild(i).GetComponent<Button>().image.sprite = unlockedRegionButtonSprite;

                    for (int j = 0; j < levelButtonsPanelObject.transform.GetChild(i).childCount; j++)
                    {
                        levelButtonsPanelObject.transform.GetChild(i).GetChild(j).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
