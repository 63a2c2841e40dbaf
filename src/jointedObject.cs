/*
 * Deactivates this object when a collider tagged playerCar or explodedObject enters its trigger
 * and does not belong to the same parent.
 */
using UnityEngine;

public class jointedObject : MonoBehaviour {

    Collider[] ownObjectColliders;
    // Use this for initialization
    void Awake () {
        // Gathers every collider under the parent, this object's included; the object needs a
        // parent.
        ownObjectColliders = transform.parent.GetComponentsInChildren<Collider>();
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
        int ownColliderCount = 0;

        for (int i = 0; i < ownObjectColliders.Length;i++ )
        {
        if(collider == ownObjectColliders[i])
        {
                ownColliderCount++;
        }
        }
        if (collider.gameObject.tag == "playerCar"||collider.gameObject.tag == "explodedObject")
        {
            if (ownColliderCount == 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
