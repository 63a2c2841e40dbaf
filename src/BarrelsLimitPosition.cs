/*
 * Catches child barrels that fall below a local height of -30 and puts them back into the scene.
 * Start waits one second per child before it caches each child's Rigidbody and the GameManager,
 * and until then Update does nothing. Each caught barrel is frozen and placed 5 units further on
 * every axis from GameManager.LastFallenPosition. That position is then advanced, so successive
 * barrels line up diagonally.
 */
using System.Collections;
using UnityEngine;

public class BarrelsLimitPosition : MonoBehaviour
{
    private Rigidbody[] barrelsRB;

    private float duration;


    private GameManager gameManager;

    void Update()
    {
        if (barrelsRB != null)
            ControllingPositionY();
    }

    IEnumerator Start()
    {
        duration = this.transform.childCount;

        yield return new WaitForSeconds(duration);
        SetField();
    }

    private void SetField()
    {
        barrelsRB = new Rigidbody[this.transform.childCount];

        for (int i = 0; i < this.transform.childCount; i++)
        {
            barrelsRB[i] = this.transform.GetChild(i).GetComponent<Rigidbody>();
        }

        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

    }

    private void ControllingPositionY()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).transform.localPosition.y < -30)
            {
                barrelsRB[i].isKinematic = true;
                barrelsRB[i].velocity = Vector3.zero;

                barrelsRB[i].transform.position = new Vector3(gameManager.LastFallenPosition.x + 5, gameManager.LastFallenPosition.y + 5, gameManager.LastFallenPosition.z + 5);

                gameManager.LastFallenPosition = barrelsRB[i].transform.position;

            }
        }
    }
}
