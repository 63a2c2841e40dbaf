/*
 * Retunes every child WheelCollider's suspension each frame, in the editor as well as in play,
 * from a natural frequency and a damping ratio.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EasySuspension : MonoBehaviour {
    [Range(0, 20)]
    public float naturalFrequency = 10.0f;
    [Range(0, 3)]
    public float dampingRatio = 0.8f;
    [Range(-1, 1)]
    public float forceShift = 0.03f;
    public bool setSuspensionDistance = true;
    void Update() {
        foreach (WheelCollider wheel in GetComponentsInChildren<WheelCollider>()) {
            JointSpring spring = wheel.suspensionSpring;
            // Stiffness works out to sprungMass times frequency squared. With mass 250 and
            // frequency 10 it is 25000, and at a ratio of 0.8 the damper is 2 * 0.8 * sqrt(25000 *
            // 250) = 4000.
            spring.spring = Mathf.Pow(Mathf.Sqrt(wheel.sprungMass) * naturalFrequency, 2);
            spring.damper = 2 * dampingRatio * Mathf.Sqrt(spring.spring * wheel.sprungMass);
            wheel.suspensionSpring = spring;
            Vector3 wheelRelativeBody = transform.InverseTransformPoint(wheel.transform.position);
            float distance = GetComponent<Rigidbody>().centerOfMass.y - wheelRelativeBody.y + wheel.radius;
            wheel.forceAppPointDistance = distance - forceShift;
            if (spring.targetPosition > 0 && setSuspensionDistance) {
                // Sets the travel so the static load rests at the target position: 250 * 9.81 /
                // (0.5 * 25000) = 0.196.
                wheel.suspensionDistance = wheel.sprungMass * Physics.gravity.magnitude / (spring.targetPosition * spring.spring);
            }
        }
    }
}
