// A stand-in for XNA Framework 2.0: the game loop, its components and services, on a real
// Windows Forms window.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four,
    }

    public class GameTime
    {
        private readonly TimeSpan _totalRealTime;
        private readonly TimeSpan _totalGameTime;
        private readonly TimeSpan _elapsedGameTime;

        internal GameTime(TimeSpan totalRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            _totalRealTime = totalRealTime;
            _totalGameTime = totalGameTime;
            _elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalRealTime
        {
            get { return _totalRealTime; }
        }

        public TimeSpan TotalGameTime
        {
            get { return _totalGameTime; }
        }

        public TimeSpan ElapsedGameTime
        {
            get { return _elapsedGameTime; }
        }
    }

    public sealed class GameServiceContainer : IServiceProvider
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        internal void AddService(Type type, object provider)
        {
            // XNA's AddService is public and checks that the provider is an instance of the given
            // type; here it is internal and stores any object.
            _services.Add(type, provider);
        }

        public object GetService(Type serviceType)
        {
            object provider;
            _services.TryGetValue(serviceType, out provider);
            return provider;
        }
    }

    public sealed class GameComponentCollection : Collection<GameComponent>
    {
    }

    public sealed class GameWindow
    {
        private readonly Form _form;

        internal GameWindow(Form form)
        {
            _form = form;
        }

        public IntPtr Handle
        {
            get { return _form.Handle; }
        }

        internal Form Form
        {
            get { return _form; }
        }
    }

    public class Game : IDisposable
    {
        private readonly GameComponentCollection _components = new GameComponentCollection();
        private readonly GameServiceContainer _services = new GameServiceContainer();
        private readonly GameWindow _window;
        private TimeSpan _totalRealTime;
        private TimeSpan _totalGameTime;
        private bool _exitRequested;

        public Game()
        {
            var form = new GameForm();
            form.KeyDown += delegate(object sender, KeyEventArgs e) { Keyboard.Press((Input.Keys)(int)e.KeyCode); };
            form.KeyUp += delegate(object sender, KeyEventArgs e) { Keyboard.Release((Input.Keys)(int)e.KeyCode); };
            form.MouseMove += delegate(object sender, MouseEventArgs e) { Mouse.MoveTo(e.X, e.Y); };
            form.FormClosed += delegate { Exit(); };
            _window = new GameWindow(form);
            Mouse.Window = form;
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromTicks(166667);
        }

        public GameComponentCollection Components
        {
            get { return _components; }
        }

        public GameServiceContainer Services
        {
            get { return _services; }
        }

        public GameWindow Window
        {
            get { return _window; }
        }

        public bool IsFixedTimeStep { get; set; }

        public TimeSpan TargetElapsedTime { get; set; }

        internal bool ExitRequested
        {
            get { return _exitRequested; }
        }

        private GraphicsDeviceManager DeviceManager
        {
            get { return _services.GetService(typeof(IGraphicsDeviceService)) as GraphicsDeviceManager; }
        }

        /// <summary>
        /// Shows the window and runs steps until Exit is called or the window closes; with a fixed
        /// time step each step waits until TargetElapsedTime of real time has passed.
        /// </summary>
        public void Run()
        {
            _window.Form.Show();
            StartUp();
            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan last = TimeSpan.Zero;
            while (!_exitRequested)
            {
                Application.DoEvents();
                TimeSpan now = clock.Elapsed;
                if (IsFixedTimeStep && now - last < TargetElapsedTime)
                {
                    Thread.Sleep(1);
                    continue;
                }
                if (!_exitRequested)
                {
                    Tick(now - last);
                }
                last = now;
            }
        }

        public void Exit()
        {
            _exitRequested = true;
        }

        /// <summary>
        /// Creates the device if the game did not apply its settings itself, then initializes.
        /// </summary>
        internal void StartUp()
        {
            GraphicsDeviceManager manager = DeviceManager;
            if (manager != null && manager.GraphicsDevice == null)
            {
                manager.ApplyChanges();
            }
            Initialize();
        }

        /// <summary>
        /// One step: Update, then Draw into a fresh record on the device; the window shows the
        /// colour the back buffer was cleared to.
        /// </summary>
        internal void Tick(TimeSpan elapsedRealTime)
        {
            // XNA calls Update several times to catch up when a fixed step falls behind and sets
            // IsRunningSlowly; this stub runs one step per pass, however much real time has
            // passed, and with a fixed step that step still adds only TargetElapsedTime of game
            // time.
            TimeSpan elapsed = IsFixedTimeStep ? TargetElapsedTime : elapsedRealTime;
            _totalRealTime += elapsedRealTime;
            _totalGameTime += elapsed;
            var gameTime = new GameTime(_totalRealTime, _totalGameTime, elapsed);
            Update(gameTime);
            if (_exitRequested)
            {
                return;
            }
            GraphicsDeviceManager manager = DeviceManager;
            if (manager != null)
            {
                manager.GraphicsDevice.BeginFrame();
            }
            Draw(gameTime);
            if (manager != null && manager.GraphicsDevice.BackBufferColor.HasValue)
            {
                Color color = manager.GraphicsDevice.BackBufferColor.Value;
                _window.Form.BackColor = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
            }
        }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in _components.ToArray())
            {
                component.Initialize();
            }
        }

        /// <summary>
        /// Updates the enabled components in UpdateOrder; one turned on during the step is updated
        /// if its turn has not passed yet.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in _components.OrderBy(c => c.UpdateOrder).ToArray())
            {
                if (component.Enabled)
                {
                    component.Update(gameTime);
                }
            }
        }

        protected virtual void Draw(GameTime gameTime)
        {
            foreach (DrawableGameComponent component in _components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder).ToArray())
            {
                if (component.Visible)
                {
                    component.Draw(gameTime);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (GameComponent component in _components.ToArray())
                {
                    component.Dispose();
                }
                _window.Form.Dispose();
            }
        }

        /// <summary>
        /// Takes every key, arrows and Enter included, as input rather than dialog navigation.
        /// </summary>
        private sealed class GameForm : Form
        {
            protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
            {
                return true;
            }
        }
    }

    public class GameComponent : IDisposable
    {
        private readonly Game _game;

        public GameComponent(Game game)
        {
            _game = game;
            Enabled = true;
        }

        public Game Game
        {
            get { return _game; }
        }

        /// <summary>
        /// Changing Enabled raises no EnabledChanged event in this stub, unlike XNA's
        /// GameComponent.
        /// </summary>
        public bool Enabled { get; set; }

        public int UpdateOrder { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class DrawableGameComponent : GameComponent
    {
        private bool _visible = true;

        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return ((IGraphicsDeviceService)Game.Services.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice; }
        }

        public int DrawOrder { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnVisibleChanged(this, EventArgs.Empty);
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            LoadGraphicsContent(true);
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        protected virtual void LoadGraphicsContent(bool loadAllContent)
        {
        }

        protected virtual void UnloadGraphicsContent(bool unloadAllContent)
        {
        }

        protected virtual void OnVisibleChanged(object sender, EventArgs args)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnloadGraphicsContent(true);
            }
            base.Dispose(disposing);
        }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceService
    {
        private readonly Game _game;
        private GraphicsDevice _device;

        public GraphicsDeviceManager(Game game)
        {
            _game = game;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return _device; }
        }

        public int PreferredBackBufferWidth { get; set; }

        public int PreferredBackBufferHeight { get; set; }

        /// <summary>
        /// Stored but never read; it defaults to false here, where XNA's GraphicsDeviceManager
        /// defaults it to true.
        /// </summary>
        public bool SynchronizeWithVerticalRetrace { get; set; }

        /// <summary>
        /// Stored but never read: ApplyChanges creates the device from width and height alone.
        /// </summary>
        public SurfaceFormat PreferredBackBufferFormat { get; set; }

        /// <summary>
        /// Creates the device, or resizes it, at the preferred back buffer size, and sizes the
        /// window's client area to match.
        /// </summary>
        public void ApplyChanges()
        {
            if (_device == null)
            {
                _device = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
            }
            else
            {
                _device.Reset(PreferredBackBufferWidth, PreferredBackBufferHeight);
            }
            _game.Window.Form.ClientSize = new System.Drawing.Size(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }
}
