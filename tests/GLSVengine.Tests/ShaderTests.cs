using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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
    public class ShaderTests : GlTest
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>A white backdrop 1600 mm from the observer, filling the view.</summary>
        private void AddBackdrop()
        {
            AddCube(new Vector3d(0, 0, -2000), 1000);
        }

        /// <summary>
        /// DepthFilter(0.5, 35) made by its own constructor, as Starting's G makes it.
        /// </summary>
        private FilterBase DepthFilter()
        {
            return (FilterBase)Activator.CreateInstance(typeof(Starting).Assembly.GetType("GLSVengine.DepthFilter"), 0.5f, 35f, _engine);
        }

        /// <summary>Starting's G, H and F: DepthFilter(0.5, 35) as Starting makes it, from the program's folder.</summary>
        [Fact]
        public void DepthFilterDarkensWhatLiesDeepUntilToggledOrCleared()
        {
            OnGl(() =>
            {
                AddBackdrop();
                AddCube(Vector3d.Zero, 20);
                _engine.setVisionMode(VisionModes.MONO_SHADERS);
                Filtrable mode = (Filtrable)_engine.VisionMode;

                FilterBase depth = DepthFilter();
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

        /// <summary>Starting's B: both halves drawn, each warped so that its corners stay black, and
        /// each a half-wide window centred on the display: a square at the display's centre shows whole and square in both.</summary>
        [Fact]
        public void LensModeDrawsBothHalvesWarpedAndUnsqueezed()
        {
            OnGl(() =>
            {
                AddBackdrop();
                _engine.setVisionMode(VisionModes.OCULUS_RIFT_SHADERS);
                Assert.Equal(255, Draw(W / 4, H / 2)[0]);
                Assert.Equal(255, Pixel(3 * W / 4, H / 2)[0]);
                Assert.Equal(0, Pixel(W / 2 + 1, 1)[0]);
                Assert.Equal(0, Pixel(W - 2, H - 2)[0]);

                _engine.RootNode.clear();
                _engine.AddSceneObject(new Cube("c", Vector3d.Zero, 20, Vector3d.Zero, Vector3d.Zero, new Vector3d(1, 1, 0.01), Color.White, 0));
                byte[] frame = DrawAll();
                foreach (int from in new[] { 0, W / 2 })
                {
                    int[] extent = LitExtent(frame, from, from + W / 2);
                    Assert.True(extent[1] > 30 && Math.Abs(extent[0] - extent[1]) <= 4, extent[0] + " x " + extent[1]);
                }
            });
        }

        /// <summary>Starting's K, then V or G: the scene stays wireframe and the mode's passes still fill the control.</summary>
        [Fact]
        public void AfterWireframeTheAnaglyphAndFilterPassesDrawFilled()
        {
            OnGl(() =>
            {
                AddCube(Vector3d.Zero, 40);
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
                _engine.setVisionMode(VisionModes.ANAGLYPH);
                byte[] frame = DrawAll();
                Assert.Contains(Enumerable.Range(0, W * H), i => frame[i * 3] > 200 && frame[i * 3 + 1] < 50);
                Assert.Equal(0, Pixel(W / 2, H / 2)[0]);

                _engine.setVisionMode(VisionModes.MONO_SHADERS);
                Filtrable mode = (Filtrable)_engine.VisionMode;
                mode.setFilter(DepthFilter());
                mode.enableFilter();
                frame = DrawAll();
                Assert.Contains(Enumerable.Range(0, W * H), i => i % W > 5 && i % W < W - 5 && frame[i * 3] > 200);
                Assert.Equal(0, Pixel(W / 2, H / 2)[0]);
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
