/*
 * Tests that the engine's event manager turns mouse states into moves of the 3D pointer and
 * changes to the viewport's parallax and zoom, and that the MouseEvents window shows the pointer's
 * coordinates in its status labels. The first two tests call the event manager directly on an
 * engine made by Engine(). The third opens the window through WindowDriver and calls the window's
 * own mouse and key handlers.
 */
using System.Windows.Forms;
using GLSV;
using OpenTK;
using Xunit;

namespace GLSVengine.Tests
{
    public class MouseTests
    {
        private static GLSV.GLSV Engine()
        {
            GLSV.GLSV engine = ProjectionTests.Engine();
            // Every test here reads or sets engine.Pointer3D after this call.
            engine.SetPointer3D();
            return engine;
        }

        [Fact]
        public void PointerFollowsTheMouseOnItsDepthPlaneInsideTheControl()
        {
            GLSV.GLSV engine = Engine();
            engine.Pointer3D.Position = new Vector3d(0, 0, -300);
            // A plain move to window point (750, 150) with the pointer on the z = -300 plane. The
            // call should hand back the same point and keep Z. It should place the pointer where
            // WorldToWindow maps it back to (750, 150), at positive world X and Y.
            MouseState mouse = new MouseState { Movement = true, WinCoord = new Vector2d(750, 150) };
            Vector2d back = engine.EventsManager.MouseEvent(mouse);
            Assert.Equal(new Vector2d(750, 150), back);
            Assert.Equal(-300, engine.Pointer3D.Position.Z, 6);
            Vector2d seen = engine.WorldToWindow(engine.Pointer3D.Position);
            Assert.Equal(750, seen.X, 6);
            Assert.Equal(150, seen.Y, 6);
            Assert.True(engine.Pointer3D.Position.X > 0 && engine.Pointer3D.Position.Y > 0);

            // A point outside the control on both axes comes back clamped to (999, 0).
            mouse.WinCoord = new Vector2d(1200, -40);
            Assert.Equal(new Vector2d(999, 0), engine.EventsManager.MouseEvent(mouse));
        }

        [Fact]
        public void WheelMovesDepthOrParallaxAndZoomsWithTheRightButton()
        {
            GLSV.GLSV engine = Engine();
            // A wheel value of 240 with the default setting raises parallax to 2 and leaves the
            // pointer at the origin.
            MouseState mouse = new MouseState { WheelRolling = true, Wheel = 240, WinCoord = new Vector2d(700, 200) };
            Assert.Equal(mouse.WinCoord, engine.EventsManager.MouseEvent(mouse));
            Assert.Equal(2, engine.Viewport.Parallax);
            Assert.Equal(Vector3d.Zero, engine.Pointer3D.Position);

            // With this flag the same roll moves the pointer 20 deeper (z 0 to -20) and returns
            // its window position, while parallax stays at 2.
            engine.EventsManager.MoveCursorNotParalax = true;
            engine.Pointer3D.Position = new Vector3d(40, 30, 0);
            Vector2d moved = engine.EventsManager.MouseEvent(mouse);
            Assert.Equal(new Vector3d(40, 30, -20), engine.Pointer3D.Position);
            Assert.Equal(engine.WorldToWindow(engine.Pointer3D.Position), moved);
            Assert.Equal(2, engine.Viewport.Parallax);

            // Holding the right button makes the roll change zoom to 1.5 instead, leaving the
            // pointer where it was.
            mouse.ButtonRight = true;
            engine.EventsManager.MouseEvent(mouse);
            Assert.Equal(1.5, engine.Viewport.Zoom);
            Assert.Equal(new Vector3d(40, 30, -20), engine.Pointer3D.Position);
        }

        [Fact]
        public void MouseEventsLabelsFollowThePointer()
        {
            using (WindowDriver w = WindowDriver.Open(() => new MouseEvents()))
            {
                w.Call("glControl1_MouseMove", w.Field("glControl1"), new MouseEventArgs(MouseButtons.None, 0, 100, 80, 0));
                // Vector3d is a struct, so this holds the pointer as it was before the wheel roll
                // below; the expected Z label is that depth minus 10.
                Vector3d pointer = w.Engine.Pointer3D.CoordOpenGl;
                Assert.True(pointer.X < 0 && pointer.Y > 0);
                Assert.Equal("X: " + System.Math.Round(pointer.X, 2), ((ToolStripStatusLabel)w.Field("toolStripStatusX")).Text);
                w.Key(Keys.T);
                w.Call("glControl1_MouseWheel", w.Field("glControl1"), new MouseEventArgs(MouseButtons.None, 0, 100, 80, 120));
                Assert.Equal("Z: " + System.Math.Round(pointer.Z - 10, 2), ((ToolStripStatusLabel)w.Field("toolStripStatusZ")).Text);
            }
        }
    }
}
