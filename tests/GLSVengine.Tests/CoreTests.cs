/*
 * Checks the engine in three ways. CoreTests opens windows through WindowDriver, sends keys, and
 * judges the frames by their mean brightness or the colours of single pixels. ProjectionTests
 * builds an engine with the windows' observer, display and viewport numbers, and projects points
 * through ViewMatrix and ProjectionMatrix to compare the normalised screen X of each eye.
 * ModelTests draws single models through GlTest and checks from the lit pixels which way they
 * stand.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using Xunit;

namespace GLSVengine.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Mean over the pixels of R + G + B, 0 to 765, with the fourth byte of each pixel skipped.
        /// </summary>
        private static int Brightness(byte[] frame)
        {
            long sum = 0;
            for (int i = 0; i < frame.Length; i += 4) sum += frame[i] + frame[i + 1] + frame[i + 2];
            return (int)(sum / (frame.Length / 4));
        }

        /// <summary>
        /// Rows are laid out one after another, width pixels of 4 bytes each.
        /// </summary>
        private static byte[] Pixel(byte[] frame, int width, int x, int y)
        {
            int i = (y * width + x) * 4;
            return new[] { frame[i], frame[i + 1], frame[i + 2] };
        }

        [Fact]
        public void LightMaterialTextureLightsItsCubesAndStepsTheZoom()
        {
            using (WindowDriver w = WindowDriver.Open(() => new LightMaterialTexture()))
            {
                int unlit = Brightness(w.Frame());
                w.Key(Keys.NumPad2);
                int lit = Brightness(w.Frame());
                // NumPad2 must darken the frame by more than 20 on this scale.
                Assert.True(lit < unlit - 20);
                // Spot cut-off 190, then 80 (a narrower cone), then 100 (none).
                w.Key(Keys.Add);
                // From 190, eleven steps down reach 80 and two steps up reach 100, so each key
                // press moves the cut-off by 10.
                Assert.Equal(lit, Brightness(w.Frame()));
                for (int i = 0; i < 11; i++) w.Key(Keys.Subtract);
                Assert.True(Brightness(w.Frame()) < lit - 5);
                w.Key(Keys.Add);
                w.Key(Keys.Add);
                Assert.Equal(lit, Brightness(w.Frame()));
                // NumPad3 must bring back exactly the first frame's brightness.
                w.Key(Keys.NumPad3);
                Assert.Equal(unlit, Brightness(w.Frame()));
                w.Key(Keys.P);
                // One press of P steps the zoom to 1.25 in the status bar.
                Assert.Equal("Zoom: 1.25", ((ToolStripStatusLabel)w.Field("toolStripStatusZoom")).Text);
                w.Key(Keys.X);
                Assert.IsType<SideBySideMode>(w.Engine.VisionMode);
            }
        }

        [Fact]
        public void NewModelShowsRedAndCyanImagesThroughTheGlasses()
        {
            using (WindowDriver w = WindowDriver.Open(() => new NewModel()))
            {
                byte[] frame = w.Frame();
                int red = 0, cyan = 0;
                for (int i = 0; i < frame.Length; i += 4)
                {
                    // A pixel counts as red or cyan only when strongly saturated: above 200 in its
                    // own channels and below 50 in the others.
                    if (frame[i] > 200 && frame[i + 1] < 50 && frame[i + 2] < 50) red++;
                    if (frame[i] < 50 && frame[i + 1] > 200 && frame[i + 2] > 200) cyan++;
                }
                Assert.True(red > 50 && cyan > 50, "red " + red + ", cyan " + cyan);

                // After these filter values, no pixel may keep any green.
                w.Engine.Observer.SetFiltersRGBglasses(255, 0, 0, 255);
                frame = w.Frame();
                for (int i = 0; i < frame.Length; i += 4) Assert.Equal(0, frame[i + 1]);
            }
        }

        [Fact]
        public void TransparencyMakesEachCubeSeeThroughInItsOwnImages()
        {
            using (WindowDriver w = WindowDriver.Open(() => new Transparency()))
            {
                int[] size = w.Size();
                // The test's sample point is 40 pixels right of the centre, at mid-height.
                int y = size[1] / 2, center = size[0] / 2 + 40;
                // 70 * 1035 / 260 = 278.65, truncated to 278 pixels on each side of that point.
                int offset = (int)(70 * 1035 / 260.0);
                // The checks below need this exact sequence of keys before the frame.
                w.Key(Keys.NumPad5);
                w.Key(Keys.NumPad4);
                w.Key(Keys.NumPad4);
                byte[] frame = w.Frame();
                byte[] middle = Pixel(frame, size[0], center, y);
                byte[] left = Pixel(frame, size[0], center - offset, y);
                byte[] right = Pixel(frame, size[0], center + offset, y);
                Assert.InRange(middle[0], 200, 250);
                Assert.InRange(middle[1], 200, 250);
                Assert.InRange(left[0], 200, 250);
                Assert.Equal(255, left[1]);
                Assert.Equal(255, right[0]);
                Assert.InRange(right[2], 200, 250);

                w.Key(Keys.NumPad6);
                // After NumPad6, the middle pixel must be pure white.
                Assert.Equal(new byte[] { 255, 255, 255 }, Pixel(w.Frame(), size[0], center, y));
            }
        }

        [Fact]
        public void StereoModesDrawOnlyTheActiveEye()
        {
            using (WindowDriver w = WindowDriver.Open(() => new NewModel()))
            {
                int[] size = w.Size();
                w.Engine.VisionMode = new SideBySideMode();
                w.Engine.Observer.ActiveEye = EActiveEye.LeftEye;
                byte[] frame = w.Frame();
                int leftHalf = 0, rightHalf = 0;
                for (int y = 0; y < size[1]; y++)
                    for (int x = 0; x < size[0]; x++)
                    {
                        // Pixels with no red are treated as background.
                        if (Pixel(frame, size[0], x, y)[0] == 0) continue;
                        if (x < size[0] / 2) leftHalf++; else rightHalf++;
                    }
                Assert.True(leftHalf > 100);
                // With the left eye active in side-by-side mode, nothing may be drawn in the right
                // half.
                Assert.Equal(0, rightHalf);
            }
        }
    }

    public class ProjectionTests
    {
        /// <summary>
        /// An engine set up as the windows set theirs, on a 1000 x 600 control.
        /// </summary>
        internal static GLSV.GLSV Engine()
        {
            GLSV.GLSV engine = new GLSV.GLSV();
            // The observer is 600 mm in front of the display, with near and far planes at 5 and
            // 3000.
            engine.SetObserverParams(new Vector3d(0, 0, 600), new Vector3d(1, 0, 0), 60, 5, 3000);
            engine.SetDisplayParams(Vector3d.Zero, new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), 475, 295);
            // A 1000 x 600 control on a 1680 x 1050 screen whose physical size is the display's
            // 475 x 295 mm.
            engine.SetViewportParams(1000, 600, 1680, 1050);
            return engine;
        }

        private static double ScreenX(GLSV.GLSV engine, EActiveEye eye, Vector3d point)
        {
            // The point goes through the eye's view and projection, and dividing by W gives the
            // normalised X, from -1 at the control's left edge to 1 at its right.
            Vector4d clip = Vector4d.Transform(Vector4d.Transform(new Vector4d(point, 1), engine.ViewMatrix(eye)), engine.ProjectionMatrix(eye));
            return clip.X / clip.W;
        }

        [Fact]
        public void EyesAgreeOnTheDisplayAndDisagreeBehindAndBeforeIt()
        {
            GLSV.GLSV engine = Engine();
            Vector3d onDisplay = new Vector3d(50, 20, 0);
            // A point on the display plane must project to the same X for both eyes, to 6
            // decimals.
            Assert.Equal(ScreenX(engine, EActiveEye.LeftEye, onDisplay), ScreenX(engine, EActiveEye.RightEye, onDisplay), 6);
            Vector3d behind = new Vector3d(50, 20, -300), before = new Vector3d(50, 20, 200);
            // Behind the display the left eye sees the point further left. In front of it, the
            // left eye sees it further right.
            Assert.True(ScreenX(engine, EActiveEye.LeftEye, behind) < ScreenX(engine, EActiveEye.RightEye, behind));
            Assert.True(ScreenX(engine, EActiveEye.LeftEye, before) > ScreenX(engine, EActiveEye.RightEye, before));
            // Half the control (1000 px of 1680 across 475 mm) is 141.4 mm from the centre.
            Assert.Equal(1.0, ScreenX(engine, EActiveEye.CenterEye, new Vector3d(1000 / 2.0 * 475 / 1680, 0, 0)), 6);
        }

        [Fact]
        public void ParallaxShiftsTheEyesApartAndZoomMagnifies()
        {
            GLSV.GLSV engine = Engine();
            Vector3d onDisplay = new Vector3d(50, 20, 0);
            double centre = ScreenX(engine, EActiveEye.CenterEye, onDisplay);
            engine.EventsManager.KeyParalaxEvent(10);
            double shift = ScreenX(engine, EActiveEye.RightEye, onDisplay) - ScreenX(engine, EActiveEye.LeftEye, onDisplay);
            // A parallax of 10 separates the eyes by -2 * 10 / 1000 = -0.02 in normalised X.
            Assert.Equal(-2 * 10 / 1000.0, shift, 6);
            engine.Viewport.Zoom = 2;
            // Zoom 2 must double the centre eye's X for a point on the display.
            Assert.Equal(2 * centre, ScreenX(engine, EActiveEye.CenterEye, onDisplay), 6);
        }

        [Fact]
        public void TheViewFollowsTheDisplayAsTheWindowsMoveIt()
        {
            GLSV.GLSV engine = Engine();
            engine.Observer._position.Z += 100;
            engine.Display._position.Z += 100;
            // Observer and display both moved 100 along Z: the point on the new display centre
            // must land at X = 0.
            Assert.Equal(0, ScreenX(engine, EActiveEye.CenterEye, new Vector3d(0, 0, 100)), 6);
            engine.Display.Horizontal = new Vector3d(0, 0, -1);
            engine.Display.Perpendicular = new Vector3d(1, 0, 0);
            engine.Observer.Position = new Vector3d(600, 0, 100);
            // With Horizontal now -Z, the point (0, 0, 50) is 50 mm along Horizontal from the
            // display at z = 100. Seen by the observer at (600, 0, 100), it must lie right of
            // centre.
            Assert.True(ScreenX(engine, EActiveEye.CenterEye, new Vector3d(0, 0, 50)) > 0);
        }
    }

    /// <summary>
    /// How the models stand and turn, as the windows' numbers expect (jobs 9 and 12).
    /// </summary>
    public class ModelTests : GlTest
    {
        /// <summary>HeadMountedDisplay's planets: a sphere tilted -90 about X stands its picture upright.</summary>
        [Fact]
        public void TiltedSphereShowsThePicturesTopAbove()
        {
            // An 8 x 8 picture, red in its top half and blue in its bottom half.
            string picture = Path.Combine(Path.GetTempPath(), "glsv-red-over-blue.png");
            using (Bitmap bitmap = new Bitmap(8, 8))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Blue);
                    g.FillRectangle(Brushes.Red, 0, 0, 8, 4);
                }
                bitmap.Save(picture);
            }
            OnGl(() =>
            {
                // A sphere of radius 60 at the origin, turned -90 degrees about X.
                Sphere sun = new Sphere("sun", Vector3d.Zero, 60, Vector3d.Zero, new Vector3d(-90, 0, 0), Vector3d.One, Color.White, 0);
                sun.LoadGlTexture(picture);
                _engine.AddSceneObject(sun);
                // Draw renders first, and Pixel then samples the same frame 25 pixels to each side
                // of the centre row.
                byte[] above = Draw(W / 2, H / 2 + 25), below = Pixel(W / 2, H / 2 - 25);
                Assert.True(above[0] > 200 && above[2] < 50, "above: " + string.Join(",", above));
                Assert.True(below[2] > 200 && below[0] < 50, "below: " + string.Join(",", below));
            });
        }

        /// <summary>MeshesCollada's (-95, 0, 90): Z turns first, so a box tall along its Z stands up.</summary>
        [Fact]
        public void EulerRotationTurnsAboutZFirstThenYThenX()
        {
            OnGl(() =>
            {
                // A box of 20 x 20 x 80 turned by (-90, 0, 90). Turning about Z first leaves its
                // long Z axis alone, and -90 about X then stands it along Y. X first would lay it
                // along Y, and Z would then turn it flat along X.
                _engine.AddSceneObject(new Cube("c", Vector3d.Zero, 20, Vector3d.Zero, new Vector3d(-90, 0, 90), new Vector3d(1, 1, 4), Color.White, 0));
                int[] extent = LitExtent(DrawAll(), 0, W);
                // The lit height must be more than twice the lit width.
                Assert.True(extent[1] > 2 * extent[0], extent[0] + " x " + extent[1]);
            });
        }
    }
}
