/*
 * Base of everything drawn in the scene. A subclass draws itself in DrawHead, and Draw picks
 * DrawLeftEye, DrawRightEye or DrawHead from the static DrawingEye, so one walk of the scene
 * serves whichever eye is being rendered. ApplyTransform places a model under GL's current matrix.
 * BeginSurface and EndSurface, called as a pair around a surface, set its colour, material,
 * texture and per-eye opacity, then restore blending, depth writes and texturing.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// Something the engine draws. Its transform moves it by Position, then turns it by
    /// EulerRotation and scales it by Scale about Center.
    /// </summary>
    [Serializable]
    public abstract class Model
    {
        /// <summary>
        /// Eye whose image is being drawn; the vision modes set it before drawing the scene.
        /// </summary>
        internal static EActiveEye DrawingEye = EActiveEye.CenterEye;

        protected string _id = "";
        protected Vector3d _position;
        protected Vector3d _eulerRotation;
        protected RotationOrder _rotOrder = RotationOrder.XYZ;
        protected Vector3d _center;
        protected Vector3d _scale = new Vector3d(1, 1, 1);
        protected int _layer;
        protected bool _visibleLeftEye = true;
        protected bool _visibleRightEye = true;
        protected bool _isTransparent;
        /// <summary>
        /// These are opacities, multiplied together in EyeOpacity; they act only while
        /// _isTransparent is set.
        /// </summary>
        protected float _eyeSingleTransparency = 1.0f;
        protected float _eyeLeftTransparency = 1.0f;
        protected float _eyeRightTransparency = 1.0f;

        public Model()
        {
        }

        /// <summary>
        /// The visible flag sets both eyes at once; the parameterless constructor leaves both eyes
        /// visible.
        /// </summary>
        public Model(Vector3d position, int layer, bool visible)
        {
            _position = position;
            _layer = layer;
            _visibleLeftEye = visible;
            _visibleRightEye = visible;
        }

        public string Id { get { return _id; } set { _id = value; } }
        public Vector3d Position { get { return _position; } set { _position = value; } }
        public Vector3d EulerRotation { get { return _eulerRotation; } set { _eulerRotation = value; } }
        public RotationOrder RotOrder { get { return _rotOrder; } set { _rotOrder = value; } }
        public Vector3d Center { get { return _center; } set { _center = value; } }
        public Vector3d Scale { get { return _scale; } set { _scale = value; } }

        /// <summary>
        /// Visible to both eyes.
        /// </summary>
        public bool Visible
        {
            // A model hidden from either eye reads as not Visible.
            get { return _visibleLeftEye && _visibleRightEye; }
            set { _visibleLeftEye = value; _visibleRightEye = value; }
        }

        public bool IsTransparent { get { return _isTransparent; } set { _isTransparent = value; } }
        public float EyeSingleTransparency { get { return _eyeSingleTransparency; } set { _eyeSingleTransparency = value; } }
        public float EyeLeftTransparency { get { return _eyeLeftTransparency; } set { _eyeLeftTransparency = value; } }
        public float EyeRightTransparency { get { return _eyeRightTransparency; } set { _eyeRightTransparency = value; } }

        public abstract void DrawHead();

        public virtual void DrawLeftEye()
        {
            if (_visibleLeftEye) DrawHead();
        }

        public virtual void DrawRightEye()
        {
            if (_visibleRightEye) DrawHead();
        }

        public abstract Model CopyModel();

        /// <summary>
        /// Draws the model for the eye whose image is being drawn.
        /// </summary>
        public void Draw()
        {
            // Left and right images each honour their own eye's flag; a centre-eye image draws the
            // model only when both flags are set.
            if (DrawingEye == EActiveEye.LeftEye) DrawLeftEye();
            else if (DrawingEye == EActiveEye.RightEye) DrawRightEye();
            else if (Visible) DrawHead();
        }

        /// <summary>
        /// Multiplies GL's matrix by T(Center) R S T(-Center) T(Position).
        /// </summary>
        protected void ApplyTransform()
        {
            // GL post-multiplies, so a vertex is first moved by Position minus Center, then
            // scaled, turned, and moved back by Center. With Center equal to Position, the model's
            // origin lands exactly at Position. With Center at zero, Position (10,0,0) and Scale
            // 2, the origin lands at (20,0,0).
            GL.Translate(_center.X, _center.Y, _center.Z);
            Rotate(_eulerRotation, _rotOrder);
            GL.Scale(_scale.X, _scale.Y, _scale.Z);
            GL.Translate(_position.X - _center.X, _position.Y - _center.Y, _position.Z - _center.Z);
        }

        /// <summary>
        /// Multiplies GL's matrix by the rotation of these Euler angles (degrees).
        /// </summary>
        protected static void Rotate(Vector3d eulerDegrees, RotationOrder order)
        {
            // GL.Rotate wants degrees, so the angle is converted from radians. The quaternion's
            // vector part is the axis, which GL normalises. A zero angle or a zero axis skips the
            // call.
            Quaternion rot = RotationUtils.QuatfromEuler(eulerDegrees, order);
            float angle = RotationUtils.GetAxisAngle(rot.W);
            if (angle != 0 && rot.Xyz.Length > 0)
                GL.Rotate(angle * 180.0 / Math.PI, rot.X, rot.Y, rot.Z);
        }

        /// <summary>
        /// Opacity of the model in the image being drawn.
        /// </summary>
        protected float EyeOpacity()
        {
            // An opaque model returns 1 whatever its transparency values are.
            if (!_isTransparent) return 1.0f;
            float eye = 1.0f;
            if (DrawingEye == EActiveEye.LeftEye) eye = _eyeLeftTransparency;
            else if (DrawingEye == EActiveEye.RightEye) eye = _eyeRightTransparency;
            // For example, single 0.5 and left 0.8 give 0.4 in the left image, while a centre-eye
            // image uses the single value alone. The product is clamped to 0 through 1.
            return Math.Max(0f, Math.Min(1f, _eyeSingleTransparency * eye));
        }

        /// <summary>
        /// Sets colour, material, texture and blending for the surface about to be drawn.
        /// </summary>
        protected void BeginSurface(Color color, Material material, int textureId)
        {
            float alpha = EyeOpacity();
            // A positive id is a texture. White colour leaves its texels untinted under GL's
            // default modulate mode while still carrying the opacity.
            if (textureId > 0)
            {
                GL.Enable(EnableCap.Texture2D);
                GL.BindTexture(TextureTarget.Texture2D, textureId);
                GL.Color4(1f, 1f, 1f, alpha);
            }
            else
            {
                GL.Disable(EnableCap.Texture2D);
                GL.Color4(color.R / 255f, color.G / 255f, color.B / 255f, alpha);
            }
            if (material != null)
            {
                // The diffuse colour is cloned so the per-eye alpha never changes the shared
                // Material; with lighting on, this alpha sets the fragment's opacity.
                float[] diffuse = (float[])material.Diffuse.Clone();
                diffuse[3] = alpha;
                GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Ambient, material.Ambient);
                GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Diffuse, diffuse);
                GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Specular, material.Specular);
                GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Shininess, 32f);
            }
            if (_isTransparent)
            {
                // Transparent surfaces blend over what is already drawn.
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
                // Depth writes stop so a transparent surface doesn't hide what is drawn behind it
                // later. Depth testing still hides the surface behind opaque ones.
                GL.DepthMask(false);
            }
        }

        protected void EndSurface()
        {
            if (_isTransparent)
            {
                // This restores what BeginSurface changed for a transparent model; a skipped
                // EndSurface would leave blending on and depth writes off.
                GL.DepthMask(true);
                GL.Disable(EnableCap.Blend);
            }
            // Texturing is turned off after every surface, so later drawing done without
            // BeginSurface is untextured.
            GL.Disable(EnableCap.Texture2D);
        }
    }
}
