using OpenTK;

namespace GLSV
{
    /// <summary>
    /// What the mouse did, as the windows hand it to EventsManager.MouseEvent.
    /// </summary>
    public class MouseState
    {
        public bool Movement;
        public bool WheelRolling;
        public int Wheel;
        public bool ButtonRight;
        public Vector2d WinCoord;
    }
}
