/*
 * Draws a line from this body to the body its Joint connects to, refreshing both ends every frame
 * while the connected object is active. Once that object is inactive, the line is hidden and joint
 * preprocessing is turned off. When startForce is set, Start gives the rigidbody a single push of
 * 300000 units along negative x.
 */
using UnityEngine;

public class JointObject : MonoBehaviour {

    private Transform jointedObject;
    private Rigidbody rb;
    private LineRenderer lineRenderer;
    private Joint hingeJoint;
    [SerializeField]
    bool startForce;

    // Use this for initialization
    void Start()
    {
        SetField();

        if (startForce)
        {
            rb.AddForce(Vector3.left * 300000);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (jointedObject.gameObject.active)
        {
            SetLineRendererPosition();
        }
        else
        {
            lineRenderer.enabled = false;
            hingeJoint.enablePreprocessing = false;
        }
    }

    private void SetField()
    {
        hingeJoint = GetComponent<Joint>();
        jointedObject = hingeJoint.connectedBody.transform;
        rb = GetComponent<Rigidbody>();
        lineRenderer = GetComponent<LineRenderer>();
    }

    private void SetLineRendererPosition()
    {
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, jointedObject.position);
    }


}
