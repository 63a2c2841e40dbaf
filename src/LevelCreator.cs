/*
 * Builds the level on Awake. A coroutine spawns the mesh of each DrawMesh child one at a time,
 * 0.12 seconds apart, then moves that DrawMesh under the Garbage object and disables it. Flying
 * objects also get their two waypoints placed at minus and plus waypointMax on local x. When every
 * mesh is out, the SoundManager is told the scene changed and the main camera starts following its
 * waypoints.
 */
using UnityEngine;
using System.Collections;

public class LevelCreator : MonoBehaviour {

    private GameObject garbage;
	// Use this for initialization
	void Awake () {
        garbage = GameObject.Find("Garbage");
        StartCoroutine(SpawnChildren());
	}

    private IEnumerator SpawnChildren()
    {
        // The array is taken before the loop, so reparenting and disabling each DrawMesh does not
        // change which ones get spawned.
        var drawMeshes = gameObject.GetComponentsInChildren<DrawMesh>();
        for (int nth = 0; nth < drawMeshes.Length; ++nth)
        {
            if (drawMeshes[nth].isFlying)
            {
                SetWaypointsPosition(drawMeshes[nth].SpawnMesh(), drawMeshes[nth]);
            }
            else
            {
                drawMeshes[nth].SpawnMesh();
            }

            drawMeshes[nth].transform.SetParent(garbage.transform);
            drawMeshes[nth].gameObject.SetActive(false);
            yield return new WaitForSeconds(0.12f);
        }
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ChangedScene();
        Camera.main.GetComponent<FollowWaypoint>().StartFollow = true;
        
    }

    private void SetWaypointsPosition(GameObject flyObject, DrawMesh drawmesh)
    {
        Transform wayPoints =  flyObject.transform.FindChild("FlyingWaypoints").transform;
        wayPoints.GetChild(0).transform.localPosition = new Vector3(-drawmesh.waypointMax, 
            wayPoints.GetChild(0).transform.localPosition.y, wayPoints.GetChild(0).transform.localPosition.z);
        wayPoints.GetChild(1).transform.localPosition = new Vector3(drawmesh.waypointMax,
            wayPoints.GetChild(1).transform.localPosition.y, wayPoints.GetChild(1).transform.localPosition.z);
    }
}
