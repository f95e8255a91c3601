/*
 * Turns gamepad, keyboard and mouse input into a first-person camera. Initialize builds the
 * perspective projection. Each Update reads input, smooths mouse look, and turns yaw, pitch and a
 * damped forward and sideways speed into a new position. It then rebuilds the view matrix and the
 * view frustum. Initialize must run before Update, since the frustum combines the view with the
 * projection that Initialize sets. LookAt and the Position, Yaw and Pitch setters place the camera
 * directly, and the next Update builds the view from those values.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MelvaLix
{
    public class Camera
    {
        /// <summary>
        /// Stays identity until Initialize builds the perspective projection from the viewport.
        /// </summary>
        private Matrix projection = Matrix.Identity;
        private Matrix view = Matrix.Identity;
        /// <summary>
        /// Holds normalized mouse offsets from the screen centre, one per sample. Update trims it
        /// to eight entries before averaging.
        /// </summary>
        private Queue<Vector2> _mouseCache = new Queue<Vector2>();


        public void Initialize(GraphicsDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            float nearClipPlane = 0.1f;
            float farClipPlane = 10000.0f;
            float fieldOfView = MathHelper.PiOver4;
            // The aspect comes from the viewport, so a 1280 by 720 viewport gives about 1.78 and
            // the projection matches the back buffer shape.
            float aspectRatio = (float)device.Viewport.Width / (float)device.Viewport.Height;

            // Initialize the projection matrix.
            this.projection = Matrix.CreatePerspectiveFieldOfView(
                fieldOfView, aspectRatio,
                nearClipPlane, farClipPlane);
        }

        public void Update(float elapsed, bool hasFocus)
        {
            var gamepadState = GamePad.GetState(PlayerIndex.One);
            var keyboardState = Keyboard.GetState();
            var mouseState = Mouse.GetState();

            // Cache positions for the mouse.
            _elapsedSinceLastMouseCache += elapsed;
            // Takes a sample at most once every 10 ms of accumulated time. With the game's 20 ms
            // steps, every Update takes a sample.
            if (_elapsedSinceLastMouseCache > 1 / 100f)
            {
                _elapsedSinceLastMouseCache = 0;

                // Maps pixels to -1..1 for a 1280 by 720 window. X 960 gives 960/1280*2-1 = 0.5,
                // and the centre pixel 640, 360 gives 0, matching the re-centre below.
                var mouseX = (mouseState.X / 1280f) * 2f - 1f;
                var mouseY = (mouseState.Y / 720f) * 2f - 1f;
                // Without focus the pointer is not re-centred, so its offset is no movement.
                _mouseCache.Enqueue(hasFocus ? new Vector2(mouseX, mouseY) : Vector2.Zero);
                
                // Re-centring after each sample makes the next reading the motion since this one.
                if (hasFocus)
                {
                    // Always reset the mouse position.
                    Mouse.SetPosition(640, 360);
                }
            }

            // Apply moving average.
            var mousePosition = Vector2.Zero;
            // Until nine samples exist, the mouse adds nothing. After that, one removal leaves
            // eight samples, which are summed and divided by 5.
            if (_mouseCache.Count > 8)
            {
                _mouseCache.Dequeue();
                foreach (var cached in _mouseCache)
                {
                    mousePosition.X += cached.X;
                    mousePosition.Y += cached.Y;
                }
                mousePosition.X /= 5;
                mousePosition.Y /= 5;
            }

            // Stick and keys add together and are then clamped to -1..1. W with the stick fully
            // forward still gives 1, and W with S gives 0.
            var advanceMove = MathHelper.Min(1, MathHelper.Max(-1, 
                (gamepadState.ThumbSticks.Left.Y * 1) +
                (keyboardState.IsKeyDown(Keys.W) ? 1 : 0) + 
                (keyboardState.IsKeyDown(Keys.S) ? -1 : 0)));

            var strafeMove = MathHelper.Min(1, MathHelper.Max(-1,
                (gamepadState.ThumbSticks.Left.X * 1) +
                (keyboardState.IsKeyDown(Keys.D) ? 1 : 0) +
                (keyboardState.IsKeyDown(Keys.A) ? -1 : 0)));

            // The smoothed mouse offset is scaled by 25, so an offset of 0.04 already reaches the
            // clamp at 1.
            var pitch = MathHelper.Min(1, MathHelper.Max(-1,
                (gamepadState.ThumbSticks.Right.Y * 1) + 
                mousePosition.Y * 25));

            var yaw = MathHelper.Min(1, MathHelper.Max(-1,
                (gamepadState.ThumbSticks.Right.X * 1) + 
                mousePosition.X * 25));

            // Positive input lowers the pitch and the yaw. At full input they turn 2 and 3 radians
            // per second.
            _pitch += pitch * elapsed * 2f * -1;
            _yaw -= yaw * elapsed * 3f;
            // Keeps the pitch within about ±1.047 radians, so the view never points straight up or
            // down.
            _pitch = Math.Max(-1.047f, Math.Min(1.047f, _pitch));

            // Add acceleration.
            var advanceVelocity = advanceMove * elapsed * 45f;
            var strafeVelocity = strafeMove * elapsed * 75f;
            _advance = Math.Max(-12.6f, Math.Min(12.6f, _advance + advanceVelocity));
            _strafe = Math.Max(-11.2f, Math.Min(11.2f, _strafe + strafeVelocity));

            // Rotates the speeds by the yaw. Forward follows (sin yaw, cos yaw) on X and Z, the
            // same direction the target uses, and strafe follows (-cos yaw, sin yaw). Y stays 0,
            // so movement is level whatever the pitch.
            var x = (float)Math.Sin(_yaw) * _advance - (float)Math.Cos(_yaw) * _strafe;
            var y = 0f;
            var z = (float)Math.Cos(_yaw) * _advance + (float)Math.Sin(_yaw) * _strafe;

            // Friction of 8 per second forward and 15 per second sideways is applied after the
            // movement is taken, so it acts from the next update on.
            var signAdv = Math.Sign(_advance);
            var signStr = Math.Sign(_strafe);
            _advance -= 8f * elapsed * signAdv;
            _strafe -= 15f * elapsed * signStr;

            // When friction crosses zero, the speed becomes 0 instead of reversing. For example,
            // advance 0.1 with elapsed 0.02 loses 0.16, reaches -0.06, and is set to 0. A speed
            // already at 0 has sign 0 and is left alone.
            if (Math.Sign(_advance) != signAdv)
            {
                _advance = 0;
            }

            if (Math.Sign(_strafe) != signStr)
            {
                _strafe = 0;
            }

            // Update Position and Target vectors.
            var velocity = new Vector3(x, y, z);
            // Velocity is added per update without scaling by elapsed time, so travel speed
            // follows the update rate, which the game fixes at one step every 20 ms.
            _position += velocity;
            // The target lies one unit ahead on X and Z and is raised by sin(pitch). That gives
            // CreateLookAt the viewing direction.
            _target.X = _position.X + (float)Math.Sin(_yaw);
            _target.Y = _position.Y + (float)Math.Sin(_pitch);
            _target.Z = _position.Z + (float)Math.Cos(_yaw);

            this.view = Matrix.CreateLookAt(_position, _target, Vector3.Up);
            // The frustum stays null until the first Update.
            this.frustum = new BoundingFrustum(this.view * this.projection);
        }

        public BoundingFrustum Frustum
        {
            get { return this.frustum; }
        }

        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Matrix Projection
        {
            get { return this.projection; }
        }

        public Matrix View
        {
            get { return this.view; }
        }

        public float Yaw
        {
            get { return _yaw; }
            set { _yaw = value; }
        }

        public float Pitch
        {
            get { return _pitch; }
            set { _pitch = value; }
        }

        /// <summary>
        /// Changes only yaw and pitch, both measured from the current position, so Position must be
        /// set first.
        /// </summary>
        public void LookAt(Vector3 target)
        {
            // Calculate the yaw.
            var opposite = target.X - _position.X;
            var adjacent = target.Z - _position.Z;
            // Signed differences keep the target's quadrant, as Update turns the yaw back into
            // (sin, cos) on X and Z.
            _yaw = (float)Math.Atan2(opposite, adjacent);

            // Calculate the pitch.
            opposite = target.Y - _position.Y;
            var distance = Vector3.Distance(_position, target);
            // Pitch is up for a target above and down for one below; a target at the camera
            // position gives NaN.
            _pitch = (float)Math.Asin(opposite / distance);
        }

        private BoundingFrustum frustum;
        private Vector3 _position;
        private Vector3 _target;
        private float _pitch;
        private float _yaw;
        private float _advance;
        private float _strafe;
        private float _elapsedSinceLastMouseCache;
    }
}
