/*
 * Handles the end-of-level menu buttons: restart, main menu, next level, leaderboard, statistics
 * and a rewarded video. Start looks up GameInfo and GameManager by name, so the handlers need
 * those objects in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class FinishMenuManager : MonoBehaviour {
	private GameInfo gameInfo;
	private GameManager gameManager;
	[SerializeField]
	private int maxLevel;
	[SerializeField]
	private GameObject starsPanel;
	[SerializeField]
	private GameObject scorePanel;
	[SerializeField]
	private GameObject statisticsPanel;

	private void Start () {
		AccessGameObject();
	}

	private void Update () {
	
	}

	private void AccessGameObject(){
		gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	public void ClickRestartButton(){
		// Clears the unsaved score before the current scene reloads.
		gameInfo.TemporaryScore = 0;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void ClickMenuMainButton(){
		gameInfo.TemporaryScore = 0;
		Application.LoadLevel("menu");
	}

	public void ClickNextButton(){
		// At or past the last level, the next region index is computed locally: an index of 2
		// becomes 3 and loads the menu, otherwise MaxLevelMenu is set first.
		if(gameInfo.SelectedLevel >= maxLevel){
			int index = (int)gameInfo.SelectedLevelRegion;
			index++;
			if(index >= 3){
				Application.LoadLevel("menu");
			}else{
				gameInfo.MaxLevelMenu = true;
				Application.LoadLevel("Menu");
			}
		}else{
			gameInfo.SelectedLevel  += 1;
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void ClickLeaderBoardButton(){
		Social.ShowLeaderboardUI();
	}

	public void ClickStaticticsButton(){
		starsPanel.SetActive(false);
		scorePanel.SetActive(false);
		statisticsPanel.SetActive(true);
	}

	public void ClickVideoAdsButton(){
		ShowOptions options = new ShowOptions();
		options.resultCallback = result =>{
			// Only a Finished result sets VideoAdsWatched and reloads the scene; any other result
			// changes nothing.
			if(result.ToString() == "Finished"){
				gameInfo.VideoAdsWatched = true;
				Application.LoadLevel(Application.loadedLevel);
			}
		};
		Advertisement.Show("rewardedVideo", options);
	}
}
