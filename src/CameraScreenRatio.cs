/*
 * Places the camera along its local z axis so its distance scales with the screen's aspect ratio.
 * Awake must compute the ratio before the two distances, because both divide by it. It must also
 * move the camera before it records CameraStartPos, so that the start position includes the
 * adjusted z.
 */
using UnityEngine;

public class CameraScreenRatio : MonoBehaviour
{
    private float screenRatio;

    private Vector2 aspectRatio;

    private CameraStopPosition cameraStopPosition;

    private CarControl car;

    void Awake()
    {
        //CameraPositionZ1'i hesapla
        getAspectRatio(Screen.width, Screen.height);
        CalculateCameraPositionZ1();
        CalculateCameraPositionZ2();


        //Camera üçüncü player z eksenine kayır
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, CameraPositionZ1);

        //Camera'nin ilk pozisyonu alınır
        CameraStartPos = this.transform.position;
        AccessGameObject();
    }
    private void AccessGameObject()
    {
        car = GameObject.FindWithTag("playerCar").GetComponent<CarControl>();
        cameraStopPosition = GameObject.FindWithTag("platform").GetComponent<CameraStopPosition>();
    }
    private void getAspectRatio(int width, int height)
    {
        aspectRatio = AspectRatio.GetAspectRatio(width, height);
        // Uses the reduced terms, so 1920x1080 gives 16 / 9.
        screenRatio = aspectRatio.x / aspectRatio.y;
    }

    public float CameraPositionZ1
    {
        get;
        set;
    }
    public float CameraPositionZ2
    {
        get;
        set;
    }
    public Vector3 CameraStartPos
    {
        get;
        set;
    }

    private void CalculateCameraPositionZ1()
    {
        // For 16:9, Z1 = -58 / 1.778 = -32.625; wider screens bring the camera closer and narrower
        // ones push it back.
        CameraPositionZ1 = 58 / screenRatio;
        CameraPositionZ1 *= -1;
    }
    private void CalculateCameraPositionZ2()
    {
        CameraPositionZ2 = 54 / screenRatio;
        CameraPositionZ2 *= -1;
    }
}
