// Stand-in for Unity's standard-asset image effects: ImageEffectBase (makes the material from its shader) and MotionBlur.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material m_Material;

    protected Material material { get { if (m_Material == null) m_Material = new Material(shader); return m_Material; } }
}

public class MotionBlur : ImageEffectBase { }
