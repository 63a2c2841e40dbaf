/*
 * Exposes a GameObject, a Transform and a string as public Inspector fields, with no behaviour.
 */
using UnityEngine;

namespace weldatix.qhierarchy.example
{
    public class ExampleMonoBehaviourScript : MonoBehaviour
    {
        public GameObject   gameObjectProperty;
        public Transform    transformProperty;
        public string       stringProperty;    
    }
}
