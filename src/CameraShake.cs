/*
 * Jitters the main camera while Shake is set and Duration counts down, and other code starts a
 * shake by setting both. Update runs the timer before the shake. Once Duration reaches zero or
 * below, both values are reset.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private float randX;
    private float randY;
    private float randZ;

    private GameObject cam;

    void Start()
    {
        cam = Camera.main.gameObject;
        Shake = false;
        Duration = 0;
    }

    void Update()
    {
        TimerControlling();

        if (Shake && Duration != 0)
            CamShake();
    }

    private void CamShake()
    {
        randX = Random.Range(-0.2f, 0.2f);
        randY = Random.Range(-0.2f, 0.2f);
        randZ = Random.Range(-0.07f, 0.07f);

        // The offsets build up because they are added without a reset; at 60 fps the scale is
        // about 1.17.
        cam.transform.position += new Vector3(randX, randY, randZ) * (Time.deltaTime * 70f);
    }

    public bool Shake
    {
        get;
        set;
    }

    public float Duration
    {
        get;
        set;
    }

    private void TimerControlling()
    {
        if (Duration > 0)
            Duration -= Time.deltaTime;

        else
            CamShakeDisable();
    }

    private void CamShakeDisable()
    {
        Duration = 0;
        Shake = false;
    }
}
