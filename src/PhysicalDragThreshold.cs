using UnityEngine;
using UnityEngine.EventSystems;

// Require a UI event system to scale the physical drag threshold
public class PhysicalDragThreshold : MonoBehaviour
{
    private const float inchToCm = 2.54f;

    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private float dragThresholdCM = 0.5f;

    private void Start()
    {
        // Default to auto-wiring to local eventsystem
        if (eventSystem == null)
            eventSystem = GetComponent<EventSystem>();

        SetDragThreshold();
    }

    void SetDragThreshold()
    {
        if (eventSystem != null && Screen.dpi > 0)
        {
            // 0.5 cm at 326 dpi gives 0.5 * 326 / 2.54 ≈ 64 px. Screen.dpi is 0 when unknown,
            // and then the event system keeps its own threshold.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}
