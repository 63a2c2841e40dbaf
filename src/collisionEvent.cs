/*
 * Keeps degiyor true while this trigger overlaps a collider tagged "zemin" and sets it false when
 * that collider leaves.
 */
using UnityEngine;


public class collisionEvent : MonoBehaviour {

    public bool degiyor;


    void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.tag == "zemin")
        {
            degiyor = true;
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == "zemin")
        {

            degiyor = false;

        }
    }
   

}
