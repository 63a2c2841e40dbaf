using UnityEngine;


public class denizAnim : MonoBehaviour {

    Renderer deniz;
    	// Use this for initialization
	void Start () {
	    deniz = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {

	    deniz.material.mainTextureOffset = new Vector2(Time.time/2, Time.time/6) * -1;
	}

    void OnTriggerEnter(Collider other)
    {

        if(other.gameObject.tag == "arac"){

            transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }
}
