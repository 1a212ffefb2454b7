namespace GLSV
{
    /// <summary>
    /// Eye from which the scene is seen: one of the two eyes, or the centre between them.
    /// </summary>
    public enum EActiveEye
    {
        LeftEye,
        RightEye,
        CenterEye
    }

    /// <summary>
    /// Order in which the Euler angles of a model are applied.
    /// </summary>
    public enum RotationOrder
    {
        XYZ,
        XZY,
        YXZ,
        YZX,
        ZXY,
        ZYX
    }
}

namespace GLSV
{
    /// <summary>
    /// Vision modes that GLSV.setVisionMode makes.
    /// </summary>
    public enum VisionModes
    {
        MONO_SHADERS,
        RIGHT,
        INTERLEAVED_SHADERS,
        ANAGLYPH,
        OCULUS_RIFT_SHADERS
    }
}
