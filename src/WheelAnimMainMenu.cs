/*
 * Spins every child about its negative X axis at 700 degrees per second, and sets the particle
 * material's emission colour when enabled.
 */
using UnityEngine;

public class WheelAnimMainMenu : MonoBehaviour
{

    public Material particleMat;
    public Color greenSmoke;

    void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).Rotate(Vector3.left * Time.deltaTime * 700);
        }
    }

    void OnEnable()
    {
        particleMat.SetColor("_EmisColor", greenSmoke);
    }
}
