/*
 * Holds per-level inspector data: one integer array for each of the five exploding object types,
 * named like the range arrays GameManager reads, plus an empty LevelInformation instance. Its
 * Start and Update methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public class LevelInformation
{
}

public class LevelManager : MonoBehaviour {



    [SerializeField]
    public int[] explodedCarsRandomRange;

    [SerializeField]
    public int[] explodedBombsRandomRange;

    [SerializeField]
    public int[] explodedBirdsRandomRange;

    [SerializeField]
    public int[] explodedAirBalloonRandomRange;

    [SerializeField]
    public int[] explodedAirPlaneRandomRange;


    public LevelInformation levelInfo = new LevelInformation();

	// Use this for initialization
	void Start () 
    {
 
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
