/*
 * Moves an object forward every frame while turning it smoothly toward the current waypoint. The
 * waypoints are the children of a sibling named "FlyingWaypoints". Within 0.2 units of the target
 * the index switches, so with two waypoints the object flies back and forth.
 */
using UnityEngine;

public class FlyingMovement : MonoBehaviour {
	private Transform[] waypoints;
	private int currentWaypointIndex;
	public float speed;

	private Vector3 relativePos;
	private Quaternion rotation;

	private void Start () {
		AccessGameObject();
		SetStartWaypoint();
	}

	private void Update () {
		transform.Translate(Vector3.forward * Time.deltaTime * speed);

		relativePos = waypoints[currentWaypointIndex].position - transform.position;
		rotation = Quaternion.LookRotation(relativePos);
		// Slerp with factor deltaTime*5 closes a share of the remaining angle each frame, which
		// gives an eased turn.
		transform.rotation = Quaternion.Slerp(transform.rotation,rotation,Time.deltaTime * 5);

		WaypointControlling();
	}

	private void AccessGameObject(){
		Transform ways = transform.parent.FindChild("FlyingWaypoints").transform;
		waypoints = new Transform[ways.childCount];
		for (int i = 0; i < ways.childCount; i++) {
			waypoints[i] = ways.GetChild(i);	
		}
	}

	private void SetStartWaypoint(){
		float[] distances = new float[2];
		for (int i = 0; i < waypoints.Length; i++) {
			// Vector2.Distance drops z. The index ends on the farther waypoint: distances 3 and 5
			// pick index 1, and a tie keeps 0.
			distances[i] = Vector2.Distance(transform.position,waypoints[i].position);
			if(i != 0){
				for (int j = 0; j < i; j++) {
					if(distances[i] > distances[j]){
						currentWaypointIndex = i;
					}
				}
			}else if(i == 0){
				currentWaypointIndex = i;
			}
		}	
	}

	private void WaypointControlling(){
		if(Vector3.Distance(transform.position,waypoints[currentWaypointIndex].position) < 0.2f){
			if(currentWaypointIndex == waypoints.Length - 1){
				currentWaypointIndex = 0;
			}else{
				currentWaypointIndex = 1;
			}
		}
	}
}
