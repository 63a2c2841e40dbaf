/*
 * Closes a tutorial panel from a UI button: the index picks which of GameManager's tutorial
 * objects to hide, and each of indexes 0 to 2 resumes play at time scale 1.3.
 */
using UnityEngine;

public class TutorialClickManager : MonoBehaviour
{
    private GameManager gameManager;

    // Use this for initialization
    void Start()
    {
        AccessGameObject();
    }

    private void AccessGameObject()
    {
        // Needs a scene object named GameManager.
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void ClickTutorialButton(int tutorialIndex)
    {
        if (tutorialIndex == 0)
        {
            gameManager.tutorial2 = true;
            gameManager.tutorialGameObjects[0].SetActive(false);
            Time.timeScale = 1.3f;
       }
        if (tutorialIndex == 1)
        {
            gameManager.tutorialGameObjects[1].SetActive(false);
            Time.timeScale = 1.3f;
        }
        if (tutorialIndex == 2)
        {
            gameManager.tutorialGameObjects[2].SetActive(false);
            Time.timeScale = 1.3f;
       }
    }
}
