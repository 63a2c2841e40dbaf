/*
 * Drives a side-on car with four wheel colliders and keeps it in a vertical plane. Each physics
 * step applies motor torque from gaz, pins the z position and the y and z rotation, and brakes
 * when the vertical axis is below -0.2. Once forward speed drops to 1 or less the body freezes;
 * after 0.1 s it relaunches at speed 3 unless nitro is set, and a nitro zone touched while frozen
 * launches it at speed 5. Each frame the visible wheels spin with collider rpm and sit on the
 * ground via raycasts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class aracOzellik
{
    public float tork;
}

public class arabaKontrol : MonoBehaviour {
    Rigidbody rb;
    public aracOzellik aracozellik;
    public WheelCollider onSol, onSag, arkaSol, arkaSag;
    public Transform onSolT, onSagT, arkaSolT, arkaSagT;

    public float yavaslamaHizi;
    public float gaz;
    public float tekerDonme;
    public Button frenButon;

    public bool nitro;
	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
        // Starts the car at 3 units per second along x and drops any vertical speed.
        rb.velocity = new Vector3(3, 0, rb.velocity.z);
        nitro = false;
	}
	
	// Update is called once per frame
	void Update () {
        tekerlekDonme();
        WheelPosition();
	}

    void FixedUpdate()
    {
        aracKontrol();
        hizKontrol();
        // A new coroutine starts every physics step; it does nothing unless the body is frozen, so
        // while stopped each one waits 0.1 s and then relaunches the car.
        StartCoroutine(tekrarHizlanma());
    }

    public void frenBasildi()
    {
        // gaz -1 flips the torque sign in aracKontrol, so the motors push backwards until
        // hizKontrol stops the car; the button is disabled so it cannot be pressed again.
        gaz = -1;
        frenButon.interactable = false;
        frenButon.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
    }

    void hizKontrol()
    {
        // This also catches backward motion; freezing every axis holds the car until
        // tekrarHizlanma or a nitro zone releases it.
        if(rb.velocity.x <= 1)
        {
            rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);
            gaz = 0;
            tekerDonme = 0;
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    IEnumerator tekrarHizlanma()
    {
        if (rb.constraints == RigidbodyConstraints.FreezeAll)
        {
            yield return new WaitForSeconds(0.1f);
            if(!nitro)
            {
                rb.constraints = RigidbodyConstraints.None;
                gaz = 0.7f;
                tekerDonme = 15;
                rb.velocity = new Vector3(3, rb.velocity.y, rb.velocity.z);
            }
        }
    }

    void aracKontrol()
    {
        // For example tork 100 and gaz 0.7 give -70 on each wheel; gaz 0 cuts the drive.
        arkaSol.motorTorque = aracozellik.tork * -1 * gaz;
        arkaSag.motorTorque = aracozellik.tork * -1 * gaz;
        onSol.motorTorque = aracozellik.tork * -1 * gaz;
        onSag.motorTorque = aracozellik.tork * -1 * gaz;

        //z Position limit
        Vector3 zPos = transform.position;
        zPos.z = -7.69f;
        transform.position = zPos;
       
        //rotation limits
        Vector3 rot = transform.eulerAngles;
        rot.y = -90.0545f;
        rot.z = 0;
        transform.eulerAngles = rot;

        if (Input.GetAxis("Vertical") < -0.2)
        {
            arkaSol.brakeTorque = yavaslamaHizi;
            arkaSag.brakeTorque = yavaslamaHizi;
            onSol.brakeTorque = yavaslamaHizi;
            onSag.brakeTorque = yavaslamaHizi; 
        }
        else
        {
            arkaSol.brakeTorque = 0;
            arkaSag.brakeTorque = 0;
            onSol.brakeTorque = 0;
            onSag.brakeTorque = 0;
        }
    }

    void OnTriggerStay(Collider collision)
    {
        // Only a frozen car gets the boost, so passing through the zone at speed has no effect;
        // the main camera must have a MotionBlur component.
        if(collision.gameObject.tag == "nitroZone" && rb.constraints == RigidbodyConstraints.FreezeAll)
        {
            nitro = true;
            rb.constraints = RigidbodyConstraints.None;
            gaz = 2;
            tekerDonme = 15;
            rb.velocity = new Vector3(5, rb.velocity.y, rb.velocity.z);
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
        }
    }

    private void tekerlekDonme()
    {
        // Degrees this frame are rpm × tekerDonme × deltaTime: 60 rpm with factor 15 at 0.02 s
        // turns 18 degrees.
        onSolT.Rotate(onSol.rpm * tekerDonme * Time.deltaTime, 0, 0);
        onSagT.Rotate(onSag.rpm * tekerDonme * Time.deltaTime, 0, 0);
        arkaSolT.Rotate(arkaSol.rpm * tekerDonme * Time.deltaTime, 0, 0);
        arkaSagT.Rotate(arkaSag.rpm * tekerDonme * Time.deltaTime, 0, 0);
    }

    void WheelPosition()
    {
        Vector3 vec;
        RaycastHit hit;

        //on sol
        if (Physics.Raycast(onSol.transform.position, -onSol.transform.forward, out hit, onSol.radius + onSol.suspensionDistance))
        {
            // A hit puts the wheel centre one radius above the hit point along the collider's
            // forward axis; with no ground in range the wheel hangs at full suspension travel.
            vec = hit.point + onSol.transform.forward * onSol.radius;
        }
        else
            vec = onSol.transform.position - onSol.transform.forward * onSol.suspensionDistance;

        onSolT.position = vec;

        //on sag
        if (Physics.Raycast(onSag.transform.position, -onSag.transform.forward, out hit, onSag.radius + onSag.suspensionDistance))
        {
            vec = hit.point + onSag.transform.forward * onSag.radius;
        }
        else
            vec = onSag.transform.position - onSag.transform.forward * onSag.suspensionDistance;

        onSagT.position = vec;

        //arka sol
        if (Physics.Raycast(arkaSol.transform.position, -arkaSol.transform.forward, out hit, arkaSol.radius + arkaSol.suspensionDistance))
        {
            vec = hit.point + arkaSol.transform.forward * arkaSol.radius;
        }
        else
            vec = arkaSol.transform.position - arkaSol.transform.forward * arkaSol.suspensionDistance;

        arkaSolT.position = vec;

        //arka sag
        if (Physics.Raycast(arkaSag.transform.position, -arkaSag.transform.forward, out hit, arkaSag.radius + arkaSag.suspensionDistance))
        {
            vec = hit.point + arkaSag.transform.forward * arkaSag.radius;
        }
        else
            vec = arkaSag.transform.position - arkaSag.transform.forward * arkaSag.suspensionDistance;

        arkaSagT.position = vec;
    }
}
