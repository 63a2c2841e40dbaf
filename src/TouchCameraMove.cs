/*
 * Turns touch input into camera control: one finger pans the main camera, two fingers pinch-zoom
 * its field of view, and lifting every finger resets the gesture state. Input is read only while
 * the time scale is above 0.5 and no UI object is selected. A pinch raises panLockTimer, and
 * one-finger panning waits for it to reach zero. Panning points the follow script at this object's
 * first child and keeps the camera inside the platform's stop bounds; selecting UI points it back
 * at LastTarget.
 */
using UnityEngine;

public class TouchCameraMove : MonoBehaviour
{
    /// <summary>
    /// Slot 0 holds the last single-finger position; null means the next one-finger frame only
    /// records a starting point.
    /// </summary>
    private Vector2?[] oldTouchPositions = { null, null };
    private Vector2 oldTouchVector;
    private float oldTouchDistance;
    [SerializeField] private float perspectiveZoomSpeed = 0.5f;
    private Camera cam;
    private CarControl car;
    private CameraStopPosition cameraStopPosition;
    public Transform LastTarget { get; set; }
    private UnityEngine.EventSystems.EventSystem eventSystemInformation;
    public SmoothFollow2D FollowScript { get; set; }
    private float pinchTimer;
    private float panLockTimer;
    private void Awake()
    {
        AccessGameObject();
        SetField();
    }

    /// <summary>
    /// Throws if no object is tagged playerCar or platform, or if this object has no child named
    /// Camera; LastTarget starts as the car.
    /// </summary>
    private void AccessGameObject()
    {
        cam = Camera.main;
        car = GameObject.FindWithTag("playerCar").GetComponent<CarControl>();
        FollowScript = transform.FindChild("Camera").GetComponent<SmoothFollow2D>();
        cameraStopPosition = GameObject.FindWithTag("platform").GetComponent<CameraStopPosition>();
        eventSystemInformation = UnityEngine.EventSystems.EventSystem.current;
        LastTarget = car.transform;
    }

    private void SetField()
    {
        // This starts just below zero, so a lone touch before any pinch never decrements panLockTimer.
        pinchTimer = -0.01f;
        panLockTimer = 0;
    }

    private void Update()
    {
        if (Time.timeScale > 0.5f)
        {
            // Three or more fingers do nothing, and while UI is selected only the follow target is
            // restored.
            if (eventSystemInformation.currentSelectedGameObject == null)
            {
                if (Input.touchCount == 0)
                {
                    TimerTouchCount0();
                    TouchCount0();
                }
                else if (Input.touchCount == 1)
                {
                    TimerTouchCount1();
                }
                else if (Input.touchCount == 2)
                {
                    TimerTouchCount2();
                    TouchCount2();
                }
            }
            else
            {
                if (FollowScript.enabled)
                {
                    FollowScript.target = LastTarget;
                }
            }
        }
    }

    private void TouchCount0()
    {
        oldTouchPositions[0] = null;
        oldTouchPositions[1] = null;
    }

    private void TouchCount1()
    {
        if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
        {
            oldTouchPositions[0] = Input.GetTouch(0).position;
            oldTouchPositions[1] = null;
        }
        else
        {
            Vector2 newTouchPosition = Input.GetTouch(0).position;

            if (FollowScript.enabled)
                FollowScript.target = transform.GetChild(0);
            
            // An orthographic view is 2 × orthographicSize world units tall, so this factor turns
            // pixels into world units: size 5 on a 1000 px screen gives 0.01, and a 100 px drag
            // moves the camera 1 unit, opposite to the finger.
            cam.transform.position += cam.transform.TransformDirection((oldTouchPositions[0].Value - newTouchPosition) * cam.orthographicSize / cam.pixelHeight * 2f);

            oldTouchPositions[0] = newTouchPosition;

            if (FollowScript.enabled && FollowScript.target == car.transform)
            {
            }
            else
            {
                LimitCameraStopPosition();
            }
        }
    }

    private void TouchCount2()
    {
        var touchZero = Input.GetTouch(0);
        var touchOne = Input.GetTouch(1);

        var touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        var touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        var prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        var touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        // Positive when the fingers move together, which widens the field of view and zooms out.
        var deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

        // Example: fingers close by 20 px with speed 0.5, deltaTime 0.02, orthographicSize 5 and
        // pixelHeight 750 give 20 × 0.5 × 0.02 × 5 = 1 degree.
        cam.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed * Time.deltaTime * (cam.orthographicSize / cam.pixelHeight * 750);
        cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, 0.1f, 179.9f);

        // The result always ends between 45 and 75 degrees, whatever the wider clamp allowed.
        if (cam.fieldOfView < 45)
            cam.fieldOfView = 45;
        else if (cam.fieldOfView > 75)
            cam.fieldOfView = 75;

    }

    private void TimerTouchCount0()
    {
        if(pinchTimer > 0)
            pinchTimer = -0.01f;

        panLockTimer = 0;
    }

    /// <summary>
    /// After a pinch, panLockTimer is 0.3 and drops by one frame's delta only once. In practice,
    /// one-finger panning stays off until every finger lifts.
    /// </summary>
    private void TimerTouchCount1()
    {
        if(pinchTimer > 0)
        {
            pinchTimer = -0.01f;
            panLockTimer -= Time.deltaTime;
        }

        if (panLockTimer <= 0)
            TouchCount1();
    }

    private void TimerTouchCount2()
    {
        // pinchTimer stops growing once past 0.2, and any positive value marks that a pinch took
        // place.
        panLockTimer = .3f;

        if (pinchTimer <= .2f)
            pinchTimer += Time.deltaTime;
    }

    private void LimitCameraStopPosition()
    {
        // Bounds apply to local position; if left exceeded right, the right bound would win
        // because it is applied second.
        if (cam.transform.localPosition.x <= cameraStopPosition.left)
        {
            cam.transform.localPosition = new Vector3(cameraStopPosition.left, cam.transform.localPosition.y, cam.transform.localPosition.z);
        }

        if (cam.transform.localPosition.x >= cameraStopPosition.right)
        {
            cam.transform.localPosition = new Vector3(cameraStopPosition.right, cam.transform.localPosition.y, cam.transform.localPosition.z);
        }

        if (cam.transform.localPosition.y <= cameraStopPosition.down)
        {
            cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, cameraStopPosition.down, cam.transform.localPosition.z);
        }

        if (cam.transform.localPosition.y >= cameraStopPosition.up)
        {
            cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, cameraStopPosition.up, cam.transform.localPosition.z);
        }
    }
}
