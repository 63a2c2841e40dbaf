/*
 * Five seconds after start, makes the Rigidbody dynamic and pushes it once along its local right
 * axis with a force of 1000.
 */
using UnityEngine;

public class TestForce : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("Push", 5);
	}
	
    void Push()
    {
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddForce(transform.right * 1000);
    }
}
