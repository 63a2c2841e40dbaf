/*
 * Moves the camera each frame so its target eases toward a fixed screen spot, by default 20% in
 * from the left and halfway up.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour
{
    public Transform target;
    public float dampTime = 0.15f;
    public float ViewportToWorldPointXValue { get; set; }
    private Vector3 velocity = Vector3.zero;

    void Awake()
    {
        ViewportToWorldPointXValue = .2f;
    }

    void Update()
    {
        if (target)
        {
            Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position);
            // delta is the gap between the target and that screen spot at the target's own depth,
            // so adding it would frame the target exactly.
            Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(ViewportToWorldPointXValue, 0.5f, point.z));
            
            Vector3 destination = transform.position + delta;
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }
}
