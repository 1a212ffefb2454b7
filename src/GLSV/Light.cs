/*
 * Puts a fixed-function GL light into the scene graph. Drawing it under the current matrix and its
 * own transform sets the light's position, colours and spot cut-off, then enables it. RenderEye
 * turns off lights 0 to 7 before each eye's scene, so a light shines in an image only if the scene
 * draws it there.
 */
using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A GL light: drawing it sets and enables that light at the model's position.
    /// </summary>
    public class Light : Model
    {
        private float[] _ambient = { 0f, 0f, 0f, 1f };
        private float[] _diffuse = { 1f, 1f, 1f, 1f };
        private float[] _specular = { 1f, 1f, 1f, 1f };
        /// <summary>
        /// Without a light name the light drives GL light 0.
        /// </summary>
        private int _lightName = (int)LightName.Light0;
        private float _spotCutOff = 180f;

        public Light()
        {
        }

        public Light(Vector3d position, float[] ambient, float[] diffuse, float[] specular, int lightName)
            : base(position, 0, true)
        {
            _ambient = ambient;
            _diffuse = diffuse;
            _specular = specular;
            _lightName = lightName;
        }

        /// <summary>
        /// Spot cut-off in degrees; GL takes 0-90 or 180 (no cone), so above 90 it gets 180 and below 0 it gets 0.
        /// </summary>
        public float SpotCutOff { get { return _spotCutOff; } set { _spotCutOff = value; } }

        public override void DrawHead()
        {
            LightName light = (LightName)_lightName;
            GL.PushMatrix();
            ApplyTransform();
            // A w of 1 makes this a positional light; GL transforms the position by the current
            // modelview, so it sits at the model's transformed origin.
            GL.Light(light, LightParameter.Position, new float[] { 0f, 0f, 0f, 1f });
            GL.Light(light, LightParameter.Ambient, _ambient);
            GL.Light(light, LightParameter.Diffuse, _diffuse);
            GL.Light(light, LightParameter.Specular, _specular);
            GL.Light(light, LightParameter.SpotCutoff, _spotCutOff > 90 ? 180 : Math.Max(0f, _spotCutOff));
            // GL gives LightName and EnableCap the same values for its lights, so the one int
            // names the light and enables it.
            GL.Enable((EnableCap)_lightName);
            GL.PopMatrix();
        }

        public override Model CopyModel()
        {
            // The copy shares this light's colour arrays rather than cloning them.
            Light l = new Light(_position, _ambient, _diffuse, _specular, _lightName);
            l._spotCutOff = _spotCutOff;
            return l;
        }
    }
}
