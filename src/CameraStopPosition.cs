/*
 * Holds the camera's left, right, up and down limits and a starting field of view, all set in the
 * Inspector. Awake copies the limits and the field of view into the start fields. Start then
 * caches the main camera.
 */
using UnityEngine;

public class CameraStopPosition : MonoBehaviour
{
    public float left, right, up, down;//Kameranin Sol , Sağ , Üst ve alt sınırlarının yazılacağı değişkenler

    private float startLeft, startRight, startUp, startDown;

    [SerializeField]
    private float startFov = 60;
    private float nowFov;
    Camera cam;

    void Awake()
    {

        SetField();
    }
    void Start()
    {
        AccessGameObject();
    }
    void AccessGameObject()
    {
        cam = Camera.main;
    }

    void SetField()
    {
        nowFov = startFov;
        startLeft = left;
        startRight = right;
        startUp = up;
        startDown = down;
    }

    void Update()
    {
    }

}
