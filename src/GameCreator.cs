/*
 * Builds a game scene from the choices stored in GameInfo. Awake gathers references, shows the
 * selected level number, loads the level scene additively for the game mode and gives the platform
 * the region's material. Start then applies region gameplay such as wind. Level scenes are named
 * as the region, then "Level", then the number, so Asphalt level 4 loads "AsphaltLevel4". Each
 * mode also counts a play through a Google Play Games event.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using GooglePlayGames;

/// <summary>
/// Serializable, with no fields; it is the element type of the regionLevels inspector array.
/// </summary>
[System.Serializable]
public class RegionLevels
{
}

public class GameCreator : MonoBehaviour {
	private GameManager gameManager;
	private CarControl car;
	private GameInfo gameInfo;
	private NextpeerManager nextpeerManager;
	private Transform spawnPos;
	[SerializeField]
	private RegionLevels[] regionLevels;
	[SerializeField]
	private bool testGame;
	[SerializeField]
	private GameObject windUIPanelGameObject;
	[SerializeField]
	private GameObject levelValueUI;
	[SerializeField]
	private GameObject remainingGameUI;
	[SerializeField]
	private GameObject pauseButtonInGame;
	private Text LevelValueText;
	[SerializeField]
	private Material[] regionMaterial;

	private void Awake () {
		// In test mode, GameInfo is filled before anything reads it.
		if(testGame){
			GameObject.Find("GameInfo").GetComponent<TestSetGameInfo>().SetInfo();
		}
		AccessGameObject();
		// SetField needs LevelValueText from AccessGameObject. SetRegionMaterial indexes by the
		// region, which the challenge modes pick inside SelectModeControlling, so this order
		// matters.
		SetField();	
		SelectModeControlling();
		SetRegionMaterial();
	}

	private void Start () {
		RegionFeatures();
	}

	private void AccessGameObject(){
		gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
		spawnPos = GameObject.Find("SceneObjects/SpawnLevel").transform;
		car = GameObject.FindWithTag("playerCar").GetComponent<CarControl>();
		LevelValueText = levelValueUI.transform.FindChild("levelValueText").GetComponent<Text>();
		gameManager = GetComponent<GameManager>();
		nextpeerManager = GameObject.Find("NextpeerManager").GetComponent<NextpeerManager>();
	}

	private void SetField(){
		LevelValueText.text = gameInfo.SelectedLevel.ToString();
	}

	private void SelectModeControlling(){
		if(gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode){
			CreateLevel();
		}if(gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer){
			CreateChallengeSinglePlayer();
		}	
		if(gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer){
			CreateChallengeMultiPlayer();
		}
	}

	private void CreateLevel(){
		levelValueUI.SetActive(true);
		StringBuilder levelName = new StringBuilder();

		levelName.Append(gameInfo.SelectedLevelRegion.ToString());
		levelName.Append("Level");
		levelName.Append(gameInfo.SelectedLevel.ToString());
		Application.LoadLevelAdditive(levelName.ToString());
		GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent("EVENT_ID_LEVEL_PLAYED" , 1);
	}

	private void CreateChallengeSinglePlayer(){
		StringBuilder levelName = new StringBuilder();
		// Random.Range with ints excludes the maximum, so the region is 0 to 2 and the level is 1
		// to 10.
		gameInfo.SelectedLevelRegion = (GameInfo.LevelRegion)UnityEngine.Random.Range(0,3);
		gameInfo.SelectedLevel = UnityEngine.Random.Range(0,10) + 1;
		Debug.Log(gameInfo.SelectedLevelRegion + " - " + gameInfo.SelectedLevel);
		levelName.Append(gameInfo.SelectedLevelRegion.ToString());
		levelName.Append("Level");
		levelName.Append(gameInfo.SelectedLevel.ToString());
		Application.LoadLevelAdditive(levelName.ToString());
		GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent("EVENT_ID_CHALLENGE_SINGLE_PLAYED" , 1);
	}

	private void CreateChallengeMultiPlayer(){
		pauseButtonInGame.SetActive(false);
		remainingGameUI.SetActive(true);
		gameManager.UpdateRemainingGameText(gameInfo.PlayedGameValue);
		Debug.Log("Game ID NEXTPEER : " + (nextpeerManager.GameId + gameInfo.PlayedGameValue).ToString());
		StringBuilder levelName = new StringBuilder();
		
		// Seeding with GameId plus the played-game count gives every player with the same pair the
		// same level. Reseeding before the second draw makes both values the first number of that
		// sequence.
		UnityEngine.Random.seed = nextpeerManager.GameId + gameInfo.PlayedGameValue;
		gameInfo.SelectedLevelRegion = (GameInfo.LevelRegion)UnityEngine.Random.Range(0,3);
		UnityEngine.Random.seed = nextpeerManager.GameId + gameInfo.PlayedGameValue;
		gameInfo.SelectedLevel = UnityEngine.Random.Range(0,10) + 1;
		Debug.Log(gameInfo.SelectedLevelRegion + " - " + gameInfo.SelectedLevel);
		levelName.Append(gameInfo.SelectedLevelRegion.ToString());
		levelName.Append("Level");
		levelName.Append(gameInfo.SelectedLevel.ToString());
		Application.LoadLevelAdditive(levelName.ToString());
		GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent("EVENT_ID_CHALLENGE_MULTI_PLAYED" , 1);
	}

	private void RegionFeatures(){
		// Only Asphalt has an effect: it shows the wind panel and enables wind on the car.
		if(gameInfo.SelectedLevelRegion == GameInfo.LevelRegion.Asphalt){
			windUIPanelGameObject.SetActive(true);
			car.regionfeaturestype = CarControl.RegionFeaturesType.Wind;
			car.RunRegionFeaturesForCar();
		}if(gameInfo.SelectedLevelRegion == GameInfo.LevelRegion.Snowy){

		}
	}

	private void SetRegionMaterial(){
		GameObject platform = GameObject.FindWithTag("platform");
		platform.transform.localScale = new Vector3(1,1,1);
		// regionMaterial needs an entry for each region value that can be selected.
		platform.GetComponent<PlatformBuilder>().foliageMaterialDirty = regionMaterial[(int)gameInfo.SelectedLevelRegion];
		platform.GetComponent<PlatformBuilder>().foliageMaterialObj = regionMaterial[(int)gameInfo.SelectedLevelRegion];
		platform.GetComponent<PlatformBuilder>().platform.UpdateRenderer();
		// The mesh is rebuilt at unit scale; after that the platform is shrunk to 0.3 and marked
		// static.
		platform.GetComponent<PlatformBuilder>().platform.BuildMesh();
		platform.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		platform.isStatic = true;
	}
}
