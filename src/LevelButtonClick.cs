/*
 * Level selection button: a click plays the menu sound, stores this button's levelIndex in
 * GameInfo.SelectedLevel and swaps the level menu for the loading menu. The GameInfo and sound
 * references are looked up again each time the button is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelButtonClick : MonoBehaviour, IPointerClickHandler
{
    private GameInfo gameInfo;
    [SerializeField]
    private GameObject loadingMenuObject;
    [SerializeField]
    private GameObject levelMenuObject;
    [SerializeField]
    private int levelIndex;

    private AudioSource menuClickSoundSource;

    void OnEnable()
    {
        AccessGameObject();
    }

    private void AccessGameObject()
    {
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        menuClickSoundSource = GameObject.Find("MenuManager").GetComponent<AudioSource>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        menuClickSoundSource.Play();
        gameInfo.SelectedLevel = levelIndex;
        loadingMenuObject.SetActive(true);
        levelMenuObject.SetActive(false);
    }


}
