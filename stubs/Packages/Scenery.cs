// Plain stand-ins for scenery packages (a motion blur image effect, a platform mesh builder and
// a character jet): not the real packages. They only keep the state the game sets.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour { }
}

public class PlatformBuilder : MonoBehaviour
{
    public class Platform
    {
        internal PlatformBuilder builder;

        public void UpdateRenderer()
        {
            builder.GetComponent<Renderer>().sharedMaterial = builder.foliageMaterialObj;
        }

        public void BuildMesh() { }
    }

    public Material foliageMaterialDirty;
    public Material foliageMaterialObj;
    Platform builtPlatform;

    public Platform platform
    {
        get { return builtPlatform ?? (builtPlatform = new Platform { builder = this }); }
    }
}

public class CharacterJet : MonoBehaviour
{
    public bool hasLift;
}
