using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// The engine: an observer looking through a display at a scene of models, drawn through a vision mode.
    /// World units are millimetres.
    /// </summary>
    public class GLSV
    {
        private Observer _observer;
        private Display _display;
        private Viewport _viewport;
        private readonly EventsManager _eventsManager;
        private Pointer3D _pointer3D;
        private readonly Node _rootNode;
        private VisionMode _visionMode = new MonoMode();
        private Color _clearColor = Color.Black;
        private bool _lighting;
        private float[] _ambient = { 0.2f, 0.2f, 0.2f, 1f };
        private bool _shaderMode;
        private PolygonMode _scenePolygonMode = PolygonMode.Fill;
        private readonly Shader _shader = new Shader();
        private readonly Audio2D _audio2D = new Audio2D();
        private readonly Audio3D _audio3D = new Audio3D();

        public GLSV()
        {
            _rootNode = new Node("root", Vector3d.Zero, 0, new List<Model>(), this);
            _eventsManager = new EventsManager(this);
            _observer = new Observer(new Vector3d(0, 0, 600), new Vector3d(1, 0, 0), 60, 5, 3000);
            _display = new Display(Vector3d.Zero, new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), 475, 295);
            _viewport = new Viewport(1, 1, 1680, 1050);
        }

        public Observer Observer { get { return _observer; } }
        public Display Display { get { return _display; } }
        public Viewport Viewport { get { return _viewport; } }
        public EventsManager EventsManager { get { return _eventsManager; } }
        public Pointer3D Pointer3D { get { return _pointer3D; } }
        public Node RootNode { get { return _rootNode; } }
        public Audio2D Audio2D { get { return _audio2D; } }
        public Audio3D Audio3D { get { return _audio3D; } }

        public VisionMode VisionMode
        {
            get { return _visionMode; }
            set { _visionMode = value; }
        }

        /// <summary>
        /// Makes the vision mode named and sets it, seen from the centre eye (RIGHT: the right eye).
        /// </summary>
        public void setVisionMode(VisionModes mode)
        {
            _observer.ActiveEye = EActiveEye.CenterEye;
            switch (mode)
            {
                case VisionModes.MONO_SHADERS:
                    _visionMode = new MonoShaderMode();
                    break;
                case VisionModes.RIGHT:
                    _visionMode = new MonoShaderMode();
                    _observer.ActiveEye = EActiveEye.RightEye;
                    break;
                case VisionModes.INTERLEAVED_SHADERS:
                    _visionMode = new InterlacedMode();
                    break;
                case VisionModes.ANAGLYPH:
                    _visionMode = new AnaglyphMode();
                    break;
                case VisionModes.OCULUS_RIFT_SHADERS:
                    _visionMode = new OculusRiftShaderMode();
                    break;
            }
        }

        /// <summary>
        /// Set true, the engine builds its shader program for the shader models.
        /// </summary>
        public bool ShaderMode
        {
            get { return _shaderMode; }
            set
            {
                _shaderMode = value;
                if (value) _shader.BuildModelProgram();
            }
        }

        /// <summary>
        /// The engine's shader helper.
        /// </summary>
        public Shader Shader { get { return _shader; } }

        public VisionMode getVisionMode()
        {
            return _visionMode;
        }

        /// <summary>
        /// Colour with which DrawScene clears; setting it also sets GL's clear colour.
        /// </summary>
        public Color ClearColor
        {
            get { return _clearColor; }
            set
            {
                _clearColor = value;
                GL.ClearColor(value);
            }
        }

        public void SetObserverParams(Vector3d position, Vector3d horizontal, double interaxialMm, double nearMm, double farMm)
        {
            _observer = new Observer(position, horizontal, interaxialMm, nearMm, farMm);
        }

        public void SetDisplayParams(Vector3d center, Vector3d horizontal, Vector3d perpendicular, double widthMm, double heightMm)
        {
            _display = new Display(center, horizontal, perpendicular, widthMm, heightMm);
        }

        public void SetViewportParams(int controlWidthPx, int controlHeightPx, int displayWidthPx, int displayHeightPx)
        {
            _viewport = new Viewport(controlWidthPx, controlHeightPx, displayWidthPx, displayHeightPx);
        }

        public void SetViewportColor(float r, float g, float b, float a)
        {
            ClearColor = Color.FromArgb((int)(a * 255), (int)(r * 255), (int)(g * 255), (int)(b * 255));
        }

        /// <summary>
        /// Makes a new 3D pointer at the display centre, shown.
        /// </summary>
        public void SetPointer3D()
        {
            _pointer3D = new Pointer3D(_display.Position);
        }

        public void AddSceneObject(Model model)
        {
            _rootNode.attachModel(model);
        }

        /// <summary>
        /// Turns fixed-function lighting on with this global ambient.
        /// </summary>
        public void EnableLight(float r, float g, float b, float a)
        {
            _lighting = true;
            _ambient = new[] { r, g, b, a };
        }

        public void DisableLight()
        {
            _lighting = false;
        }

        /// <summary>
        /// Clears colour and depth and draws the scene through the current vision mode. The scene is
        /// drawn in GL's polygon mode (Starting's K sets lines); the mode's own passes are drawn filled.
        /// </summary>
        public void DrawScene()
        {
            int[] polygonMode = new int[2];
            GL.GetInteger(GetPName.PolygonMode, polygonMode);
            _scenePolygonMode = (PolygonMode)polygonMode[0];
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Viewport(0, 0, _viewport.Width, _viewport.Height);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit | ClearBufferMask.StencilBufferBit);
            _visionMode.Draw(this);
            GL.PolygonMode(MaterialFace.FrontAndBack, _scenePolygonMode);
        }

        /// <summary>
        /// Draws the scene seen from one eye into a part of the control, through the whole window, or
        /// through a window of half its width with the same centre.
        /// </summary>
        public void RenderEye(EActiveEye eye, int x, int y, int width, int height, bool halfWidth = false)
        {
            GL.Viewport(x, y, width, height);
            GL.PolygonMode(MaterialFace.FrontAndBack, _scenePolygonMode);
            GL.MatrixMode(MatrixMode.Projection);
            Matrix4d projection = ProjectionMatrix(eye, halfWidth);
            GL.LoadMatrix(ref projection);
            GL.MatrixMode(MatrixMode.Modelview);
            Matrix4d view = ViewMatrix(eye);
            GL.LoadMatrix(ref view);

            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Normalize);
            if (_lighting)
            {
                GL.Enable(EnableCap.Lighting);
                GL.LightModel(LightModelParameter.LightModelAmbient, _ambient);
            }
            else
            {
                GL.Disable(EnableCap.Lighting);
            }
            // Each frame's lights are those that the scene draws now.
            for (int i = 0; i < 8; i++)
                GL.Disable(EnableCap.Light0 + i);
            Model.DrawingEye = eye;
            _rootNode.Draw();
            if (_pointer3D != null) _pointer3D.Draw();
            Model.DrawingEye = EActiveEye.CenterEye;
            GL.Disable(EnableCap.Lighting);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
        }

        /// <summary>
        /// Display millimetres per control pixel, divided by the zoom.
        /// </summary>
        private Vector2d MmPerPixel()
        {
            return new Vector2d(_display.WidthMm / _viewport.SizeDisplayInPixels.X / _viewport.Zoom,
                                _display.HeightMm / _viewport.SizeDisplayInPixels.Y / _viewport.Zoom);
        }

        /// <summary>
        /// Centre of the window through which an eye looks: the display centre shifted by half the parallax.
        /// </summary>
        private Vector3d WindowCenter(EActiveEye eye)
        {
            double side = eye == EActiveEye.LeftEye ? -1 : eye == EActiveEye.RightEye ? 1 : 0;
            return _display.Position + Horizontal() * (side * _viewport.Parallax / 2 * MmPerPixel().X);
        }

        private Vector3d Horizontal()
        {
            Vector3d h = _display.Horizontal;
            h.Normalize();
            return h;
        }

        private Vector3d Normal()
        {
            Vector3d n = _display.Perpendicular;
            n.Normalize();
            return n;
        }

        /// <summary>
        /// Off-axis frustum from the eye through the part of the display that the control covers, or
        /// through a window of half its width with the same centre.
        /// </summary>
        public Matrix4d ProjectionMatrix(EActiveEye eye, bool halfWidth = false)
        {
            Vector2d mm = MmPerPixel();
            double w = _viewport.Width * mm.X / (halfWidth ? 2 : 1);
            double h = _viewport.Height * mm.Y;
            Vector3d rel = _observer.EyePosition(eye) - WindowCenter(eye);
            double ex = Vector3d.Dot(rel, Horizontal());
            double ey = Vector3d.Dot(rel, _display.Up);
            double d = Math.Max(Vector3d.Dot(rel, Normal()), 1e-6);
            double k = _observer.Near / d;
            return Matrix4d.CreatePerspectiveOffCenter((-w / 2 - ex) * k, (w / 2 - ex) * k,
                                                       (-h / 2 - ey) * k, (h / 2 - ey) * k,
                                                       _observer.Near, _observer.Far);
        }

        public Matrix4d ViewMatrix(EActiveEye eye)
        {
            Vector3d e = _observer.EyePosition(eye);
            return Matrix4d.LookAt(e, e - Normal(), _display.Up);
        }

        /// <summary>
        /// Point where the centre eye's ray through a window pixel meets the plane parallel to the
        /// display that holds depthPoint.
        /// </summary>
        public Vector3d WindowToDepthPlane(Vector2d coord, Vector3d depthPoint)
        {
            Vector2d mm = MmPerPixel();
            Vector3d onDisplay = _display.Position
                + Horizontal() * ((coord.X - _viewport.Width / 2.0) * mm.X)
                + _display.Up * ((_viewport.Height / 2.0 - coord.Y) * mm.Y);
            Vector3d e = _observer.Position;
            Vector3d ray = onDisplay - e;
            double along = Vector3d.Dot(ray, Normal());
            if (Math.Abs(along) < 1e-9) return onDisplay;
            return e + ray * (Vector3d.Dot(depthPoint - e, Normal()) / along);
        }

        /// <summary>
        /// Window pixel where a world point is seen from the centre eye.
        /// </summary>
        public Vector2d WorldToWindow(Vector3d point)
        {
            Vector3d e = _observer.Position;
            Vector3d ray = point - e;
            double along = Vector3d.Dot(ray, Normal());
            Vector3d onDisplay = Math.Abs(along) < 1e-9 ? point : e + ray * (Vector3d.Dot(_display.Position - e, Normal()) / along);
            Vector3d rel = onDisplay - _display.Position;
            Vector2d mm = MmPerPixel();
            return new Vector2d(_viewport.Width / 2.0 + Vector3d.Dot(rel, Horizontal()) / mm.X,
                                _viewport.Height / 2.0 - Vector3d.Dot(rel, _display.Up) / mm.Y);
        }
    }
}
