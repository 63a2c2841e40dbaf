/*
 * Gives one second of lift to a CharacterJet on any object with a Rigidbody that enters the
 * trigger.
 */
using UnityEngine;
using System.Collections;

public class SewerSteam : MonoBehaviour {
	CharacterJet jet;
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.GetComponent<Rigidbody>() != null )
		{
			jet = other.gameObject.transform.GetComponent<CharacterJet>();
			if (jet != null) {
				jet.hasLift = true;
				StartCoroutine(TurnOffAfterSeconds(jet));
			}
		}
	}

	IEnumerator TurnOffAfterSeconds(CharacterJet jet){
		yield return new WaitForSeconds(1);
		// Checks again because the object may be destroyed during the wait.
		if (jet != null)
			jet.hasLift = false;
	}
}
