/*
 * Collects this object's direct children as a path and walks it back and forth; in the editor it
 * draws each child as a red sphere joined by lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Waypoint : MonoBehaviour
{
    private Vector3 lastPos;
    private Transform waypointParent;

    public List<Transform> Waypoints { get; set; }
    private void Awake()
    {
        Waypoints = new List<Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            Waypoints.Add(transform.GetChild(i).transform);
        }
    }

    private void OnDrawGizmos()
    {
        Transform wayPoints;
        // This returns the object's own Transform, so the loop visits its direct children.
        wayPoints = gameObject.GetComponentInChildren<Transform>();

        foreach (Transform waypoint in wayPoints)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(waypoint.transform.position, 1f);

            Gizmos.DrawLine(waypoint.position, lastPos);

            lastPos = waypoint.position;
        }
    }
    /// <summary>
    /// The sequence never ends; with four waypoints it yields indexes 0, 1, 2, 3, 2, 1, 0, 1 and so
    /// on. It needs Awake to have run and at least two waypoints.
    /// </summary>
    public IEnumerator<Transform> GetPathEnumerator()
    {
        int index = 0;
        int direction = 1;

        while (true)
        {
            yield return Waypoints[index];

            // When index is 0 or is the last element in the list switch the direction we're looping through the list
            // either 1 or -1
            if (index <= 0)
            {
                // beginning
                direction = 1;
            }
            else if (index >= Waypoints.Count - 1)
            {
                // end
                direction = -1;
            }

            index = index + direction;
        }

    }
}
