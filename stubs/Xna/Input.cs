// A stand-in for XNA Framework 2.0: input. The keyboard is the keys held in the game window, the
// mouse is the pointer over it, and the pad is not connected unless a test presses its buttons.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Values are the Windows virtual-key codes, the same as the window's key events carry.
    /// </summary>
    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        Up = 38,
        Down = 40,
        A = 65,
        D = 68,
        P = 80,
        S = 83,
        W = 87,
    }

    public enum ButtonState
    {
        Released,
        Pressed,
    }

    public struct KeyboardState
    {
        private readonly HashSet<Keys> _held;

        internal KeyboardState(HashSet<Keys> held)
        {
            _held = held;
        }

        public bool IsKeyDown(Keys key)
        {
            return _held != null && _held.Contains(key);
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }
    }

    public static class Keyboard
    {
        private static readonly HashSet<Keys> Held = new HashSet<Keys>();

        public static KeyboardState GetState()
        {
            lock (Held)
            {
                return new KeyboardState(new HashSet<Keys>(Held));
            }
        }

        internal static void Press(Keys key)
        {
            lock (Held)
            {
                Held.Add(key);
            }
        }

        internal static void Release(Keys key)
        {
            lock (Held)
            {
                Held.Remove(key);
            }
        }
    }

    public struct MouseState
    {
        private readonly int _x;
        private readonly int _y;

        internal MouseState(int x, int y)
        {
            _x = x;
            _y = y;
        }

        public int X
        {
            get { return _x; }
        }

        public int Y
        {
            get { return _y; }
        }
    }

    public static class Mouse
    {
        private static int _x;
        private static int _y;

        /// <summary>
        /// The game window; positions are in its client area.
        /// </summary>
        internal static Form Window;

        public static MouseState GetState()
        {
            return new MouseState(_x, _y);
        }

        /// <summary>
        /// Moves the pointer; over a shown window the system's pointer moves too.
        /// </summary>
        public static void SetPosition(int x, int y)
        {
            MoveTo(x, y);
            if (Window != null && Window.Visible)
            {
                Cursor.Position = Window.PointToScreen(new System.Drawing.Point(x, y));
            }
        }

        internal static void MoveTo(int x, int y)
        {
            _x = x;
            _y = y;
        }
    }

    public struct GamePadButtons
    {
        public ButtonState A { get; internal set; }

        public ButtonState Back { get; internal set; }

        public ButtonState Start { get; internal set; }
    }

    public struct GamePadDPad
    {
        public ButtonState Up { get; internal set; }

        public ButtonState Down { get; internal set; }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }

        public Vector2 Right { get; internal set; }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get; internal set; }

        public GamePadDPad DPad { get; internal set; }

        public GamePadThumbSticks ThumbSticks { get; internal set; }
    }

    public static class GamePad
    {
        private static readonly GamePadState[] States = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return States[(int)playerIndex];
        }

        internal static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            States[(int)playerIndex] = state;
        }
    }
}
