namespace GLSV
{
    /// <summary>
    /// Colours with which a model answers the lights while lighting is on.
    /// </summary>
    public class Material
    {
        public float[] Ambient = { 0.2f, 0.2f, 0.2f, 1.0f };
        public float[] Diffuse = { 0.8f, 0.8f, 0.8f, 1.0f };
        public float[] Specular = { 0.0f, 0.0f, 0.0f, 1.0f };
    }
}
