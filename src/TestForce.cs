using UnityEngine;

public class TestForce : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("test", 5);
	}
	
    void test()
    {
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddForce(transform.right * 1000);
    }
}
