using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A point light for the shader models: drawn, it hands its position (with its node's
    /// transform) to the shader's lights of the image being drawn. It lights what lies within radius.
    /// </summary>
    public class LightForShader : Model
    {
        private readonly float _radius;
        private readonly float[] _diffuseSpecular;
        private readonly float[] _ambient;

        public LightForShader(Vector3d position, float radius, float[] diffuseSpecular, float[] ambient)
            : base(position, 0, true)
        {
            _radius = radius;
            _diffuseSpecular = diffuseSpecular;
            _ambient = ambient;
        }

        internal float Radius { get { return _radius; } }
        internal float[] DiffuseSpecular { get { return _diffuseSpecular; } }
        internal float[] Ambient { get { return _ambient; } }

        public override void DrawHead()
        {
            if (!Shader.Collecting) return;
            GL.PushMatrix();
            ApplyTransform();
            float[] m = new float[16];
            GL.GetFloat(GetPName.ModelviewMatrix, m);
            GL.PopMatrix();
            Shader.AddLight(this, new Vector3(m[12], m[13], m[14]));
        }

        public override Model CopyModel()
        {
            LightForShader l = new LightForShader(_position, _radius, _diffuseSpecular, _ambient);
            l._eulerRotation = _eulerRotation;
            l._center = _center;
            l._scale = _scale;
            return l;
        }
    }
}
