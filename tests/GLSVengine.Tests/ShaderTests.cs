using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace GLSVengine.Tests
{
    /// <summary>
    /// The shader path (jobs 1-3) drawn in a GLControl and read back; run under xvfb-run. The
    /// display has as many pixels as the control, so a filter's texel is one pixel.
    /// </summary>
    public class ShaderTests : IDisposable
    {
        private const int W = 320, H = 200;
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private Form _form;
        private OpenTK.GLControl _control;
        private GLSV.GLSV _engine;

        public ShaderTests()
        {
            WindowDriver.OnUi(() =>
            {
                _form = new Form { ClientSize = new Size(W, H) };
                _control = new OpenTK.GLControl { Dock = DockStyle.Fill };
                _form.Controls.Add(_control);
                _form.Show();
                Application.DoEvents();
                _control.MakeCurrent();
                _engine = new GLSV.GLSV();
                _engine.SetViewportParams(W, H, W, H);
                _engine.ClearColor = Color.Black;
            });
        }

        public void Dispose()
        {
            WindowDriver.OnUi(() => _form.Dispose());
        }

        /// <summary>
        /// Runs a test's GL work on the windows' UI thread, with this control's context current.
        /// </summary>
        private void OnGl(Action test)
        {
            WindowDriver.OnUi(() =>
            {
                _control.MakeCurrent();
                test();
            });
        }

        private void AddCube(Vector3d position, double size)
        {
            _engine.AddSceneObject(new Cube("c", position, size, position, Vector3d.Zero, Vector3d.One, Color.White, 0));
        }

        /// <summary>A white backdrop 1600 mm from the observer, filling the view.</summary>
        private void AddBackdrop()
        {
            AddCube(new Vector3d(0, 0, -2000), 1000);
        }

        private byte[] Pixel(int x, int y)
        {
            GL.Finish();
            byte[] rgb = new byte[3];
            GL.ReadBuffer(ReadBufferMode.Back);
            GL.ReadPixels(x, y, 1, 1, OpenTK.Graphics.OpenGL.PixelFormat.Rgb, PixelType.UnsignedByte, rgb);
            return rgb;
        }

        private byte[] Draw(int x, int y)
        {
            _engine.DrawScene();
            return Pixel(x, y);
        }

        /// <summary>Starting's G, H and F: DepthFilter(0.5, 35) built as its constructor does, from the tests' folder.</summary>
        [Fact]
        public void DepthFilterDarkensWhatLiesDeepUntilToggledOrCleared()
        {
            OnGl(() =>
            {
                AddBackdrop();
                AddCube(Vector3d.Zero, 20);
                _engine.setVisionMode(VisionModes.MONO_SHADERS);
                Filtrable mode = (Filtrable)_engine.VisionMode;

                Type type = typeof(Starting).Assembly.GetType("GLSVengine.DepthFilter");
                FilterBase depth = (FilterBase)FormatterServices.GetUninitializedObject(type);
                type.GetProperty("DivisionPoint").SetValue(depth, 0.5f);
                type.GetProperty("DepthReduction").SetValue(depth, 35f);
                BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
                typeof(FilterBase).GetField("_engine", hidden).SetValue(depth, _engine);
                typeof(FilterBase).GetField("vertexPath", hidden).SetValue(depth, Bin + "\\shaders\\filters\\depthDraw.vert");
                typeof(FilterBase).GetField("fragmentPath", hidden).SetValue(depth, Bin + "\\shaders\\filters\\depthDraw.frag");
                type.GetMethod("Init", hidden).Invoke(depth, null);
                mode.setFilter(depth);
                mode.enableFilter();

                byte[] far = Draw(10, 10);
                Assert.InRange(far[0], 140, 190);
                Assert.InRange(Pixel(W / 2, H / 2)[0], 250, 255);

                mode.toggleFilter();
                Assert.InRange(Draw(10, 10)[0], 250, 255);
                mode.toggleFilter();
                Assert.InRange(Draw(10, 10)[0], 140, 190);

                mode.setFilter(ShaderFilters.NO_FILTER);
                mode.enableFilter();
                Assert.Null(mode.getFilter());
                Assert.InRange(Draw(10, 10)[0], 250, 255);
            });
        }

        /// <summary>Starting's D: the sepia pass reads the blur pass, so a black pixel beside a white edge turns sepia grey.</summary>
        [Fact]
        public void DoublePassFilterTonesTheBlurredImage()
        {
            OnGl(() =>
            {
                AddCube(new Vector3d(-500, 0, -600), 500);
                _engine.setVisionMode(VisionModes.MONO_SHADERS);
                string folder = Path.Combine(Bin, "shaders") + "\\filters\\";
                Filtrable mode = (Filtrable)_engine.VisionMode;
                mode.setFilter(new DoublePassFilter(folder + "blur.vert", folder + "sepia.vert", folder + "blur.frag", folder + "sepia.frag", _engine));
                mode.enableFilter();

                byte[] edge = Draw(W / 2 + 1, H / 2);
                Assert.True(edge[0] > 20 && edge[0] > edge[1] && edge[1] > edge[2], string.Join(",", edge));
            });
        }

        /// <summary>Starting's X.</summary>
        [Fact]
        public void RightSeesFromTheRightEye()
        {
            OnGl(() =>
            {
                _engine.setVisionMode(VisionModes.RIGHT);
                Assert.IsType<MonoShaderMode>(_engine.VisionMode);
                Assert.Equal(EActiveEye.RightEye, _engine.Observer.ActiveEye);
            });
        }

        /// <summary>Starting's C: rows counted from the top, even ones the left eye's.</summary>
        [Fact]
        public void InterlacedGivesTheTopRowToTheLeftEye()
        {
            OnGl(() =>
            {
                AddBackdrop();
                _engine.setVisionMode(VisionModes.INTERLEAVED_SHADERS);
                _engine.Observer.ActiveEye = EActiveEye.LeftEye;
                Assert.Equal(255, Draw(W / 2, H - 1)[0]);
                Assert.Equal(0, Pixel(W / 2, H - 2)[0]);
                _engine.Observer.ActiveEye = EActiveEye.RightEye;
                Assert.Equal(0, Draw(W / 2, H - 1)[0]);
                Assert.Equal(255, Pixel(W / 2, H - 2)[0]);
            });
        }

        /// <summary>Starting's B: both halves drawn, each warped so that its corners stay black.</summary>
        [Fact]
        public void LensModeDrawsBothHalvesWarped()
        {
            OnGl(() =>
            {
                AddBackdrop();
                _engine.setVisionMode(VisionModes.OCULUS_RIFT_SHADERS);
                Assert.Equal(255, Draw(W / 4, H / 2)[0]);
                Assert.Equal(255, Pixel(3 * W / 4, H / 2)[0]);
                Assert.Equal(0, Pixel(W / 2 + 1, 1)[0]);
                Assert.Equal(0, Pixel(W - 2, H - 2)[0]);
            });
        }

        /// <summary>Job 1: the duck lit by a LightForShader whose node, drawn after it, places the light.</summary>
        [Fact]
        public void ColladaShaderModelIsLitByTheLightOfItsFrame()
        {
            OnGl(() =>
            {
                _engine.ShaderMode = true;
                _engine.setVisionMode(VisionModes.MONO_SHADERS);
                _engine.AddSceneObject(new ColladaShaderModel("duck", Vector3d.Zero, Vector3d.One, 0,
                    Bin + "\\resources\\meshes\\collada\\", "duck.dae", _engine));
                float[] white = { 1f, 1f, 1f, 1f };
                Node lightNode = new Node("l", new Vector3d(0, 0, 150), 0, new List<Model>(), _engine);
                lightNode.attachModel(new LightForShader(Vector3d.Zero, 300f, white, white));
                _engine.AddSceneObject(lightNode);

                Assert.InRange(Draw(W / 2, H / 2)[0], 180, 255);
                lightNode.Position = new Vector3d(0, 0, 1000);
                Assert.InRange(Draw(W / 2, H / 2)[0], 30, 70);
            });
        }
    }
}
