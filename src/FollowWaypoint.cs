/*
 * Drives the camera along the platform's waypoint path before play starts, then hands the camera
 * to the car. Start resets StartFollow to false and primes the enumerator, and movement begins
 * only once another script sets StartFollow. Each frame x moves at a constant rate while y eases
 * toward the current point. When the current point is named like the last waypoint, FollowEnd
 * switches the camera to SmoothFollow2D on the player car, unlocks the gas button and disables
 * this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FollowWaypoint : MonoBehaviour {
	private Vector3 pos;
	private Vector3 animPos;
	private float maxDistanceToGoal = .1f;
	[SerializeField]
	private float speedX;
	[SerializeField]
	private float speedY;
	private Waypoint pathDef;
	public static bool Finish { get; set; }
	public bool StartFollow { get; set; }
	private IEnumerator<Transform> currentPoint;
	private GameObject platformObject;
	private SmoothFollow2D smoothFollowScript;
	private CameraScreenRatio screenRatioScript;
	private TouchCameraMove cameraMoveScript;
	private GameManager gameManager;

	private void Start () {
		AccessGameobject();
		SetField();
	}

	private void Update () {
		if(StartFollow){
			Follow();
		}
	}

	private void AccessGameobject(){
		pathDef = GameObject.FindWithTag("platform").transform.FindChild("Waypoints").GetComponent<Waypoint>();
		platformObject = GameObject.FindWithTag("platform");
		smoothFollowScript = GetComponent<SmoothFollow2D>();
		screenRatioScript = GetComponent<CameraScreenRatio>();
		cameraMoveScript = transform.parent.GetComponent<TouchCameraMove>();
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	private void SetField(){
		Finish = false;
		StartFollow = false;
		 
		currentPoint = pathDef.GetPathEnumerator();
		// MoveNext must run once so that Current holds the first waypoint before Follow reads it.
		currentPoint.MoveNext();	
	}

	private void Follow(){
		Vector3 pos = transform.position;
		pos.x = Mathf.MoveTowards(transform.position.x,currentPoint.Current.position.x,Time.deltaTime * speedX);
		pos.y = Mathf.Lerp(transform.position.y,currentPoint.Current.position.y,Time.deltaTime * speedY);
		transform.position = pos;

		// Despite its name, this is the signed x offset; it is compared with 0.1 squared, that is
		// 0.01.
		float sqrDistanceToedge = transform.position.x - currentPoint.Current.position.x;
		if(sqrDistanceToedge < maxDistanceToGoal * maxDistanceToGoal){
			currentPoint.MoveNext();
		}
		// The end test compares names, so waypoint names must be unique.
		if(currentPoint.Current.name == pathDef.Waypoints[pathDef.Waypoints.Count - 1].transform.name){
			FollowEnd();
		}
	}

	private void FollowEnd(){
		Transform playerCarTrans = GameObject.FindWithTag("playerCar").transform;
		smoothFollowScript.enabled = true;
		smoothFollowScript.target = playerCarTrans;
		cameraMoveScript.LastTarget = playerCarTrans;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, screenRatioScript.CameraPositionZ2);
		Button gasButton = GameObject.Find("GasButton").GetComponent<Button>();
		gasButton.interactable = true;
		gasButton.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
		cameraMoveScript.FollowScript = smoothFollowScript;
		gameManager.tutorial1 = true;
		// Disabling the component stops Update, so FollowEnd runs once.
		this.enabled = false;
	}
}
