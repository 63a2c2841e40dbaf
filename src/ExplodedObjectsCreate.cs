/*
 * Activates each grandchild in turn, 0.08 s apart, so 10 take 0.8 s. It then notifies the sound
 * manager and sets the camera's FollowWaypoint.StartFollow so that its path starts.
 */
using UnityEngine;
using System.Collections;

public class ExplodedObjectsCreate : MonoBehaviour {
	private SoundManager soundManager;

	private IEnumerator Start () {
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		for (int i = 0; i < transform.childCount; i++) {
			for (int j = 0; j < transform.GetChild(i).childCount; j++) {
				transform.GetChild(i).GetChild(j).gameObject.SetActive (true);
				yield return new WaitForSeconds (0.08f);
			}
		}
		soundManager.ChangedScene();
		Camera.main.GetComponent<FollowWaypoint>().StartFollow = true;
	}
}
