/*
 * Yields its child waypoints in a back-and-forth order. In the editor it draws them and places the
 * first two children at minus and plus waypointPosition on local x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyingWaypointPosition : MonoBehaviour {
	private Vector3 lastPos;
	private Transform waypointParent;
	[SerializeField]
	private int waypointPosition;

	public List<Transform> Waypoints { get; set; }

	private void Awake () {
		Waypoints = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) {
			Waypoints.Add(transform.GetChild(i).transform);
		}
	}

	private void OnDrawGizmos(){
		// GetComponentInChildren returns this object's own Transform, so the loop walks its direct
		// children.
		Transform path = gameObject.GetComponentInChildren<Transform>();
		foreach(Transform waypoint in path){
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(waypoint.transform.position,1);
			// lastPos carries over between calls, so the first line starts from the last waypoint
			// of the previous pass.
			Gizmos.DrawLine(waypoint.position,lastPos);
			lastPos = waypoint.position;
		}
		path.GetChild(0).localPosition = new Vector3(-waypointPosition, path.GetChild(0).localPosition.y, path.GetChild(0).localPosition.z);
		path.GetChild(1).localPosition = new Vector3(waypointPosition, path.GetChild(1).localPosition.y, path.GetChild(1).localPosition.z);
	}

	public IEnumerator<Transform> GetPathEnumerator(){
		int index = 0;
		int direction = 1;
		while(true){
			// Three waypoints give 0,1,2,1,0,1,... without end.
			yield return Waypoints[index];
			if(index <= 0){
				direction = 1;
			}else if(index >= Waypoints.Count - 1){
				direction = -1;
			}
			index += direction;
		}
	}
}
