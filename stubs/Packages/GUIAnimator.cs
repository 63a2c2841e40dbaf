// Plain stand-in for the GUIAnimator UI animation package: not the real package. Nothing is
// animated: GEAnim.MoveIn shows its object at once and the system only keeps its settings.
using UnityEngine;

namespace GUIAnimator
{
    public class GUIAnimSystem
    {
        static GUIAnimSystem current;

        public static GUIAnimSystem Instance
        {
            get { return current ?? (current = new GUIAnimSystem()); }
        }

        public float m_GUISpeed = 1f;
        public bool m_AutoAnimation = true;

        internal static void Reset() { current = null; }
    }

    public class GEAnim : MonoBehaviour
    {
        public void MoveIn() { gameObject.SetActive(true); }
    }
}
