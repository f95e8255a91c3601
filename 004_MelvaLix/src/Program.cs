/*
 * Runs the game as an XNA Game that hosts five screen components and picks which one is active.
 * The constructor fixes the window size, pixel format and a 50-updates-per-second clock.
 * Initialize builds the menu, loading, play, play status and pause screens, registers them as
 * components and starts with only the menu on. Each screen gets the game instance, so it can read
 * the shared gamepad state and reach the other screens through the read-only properties.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MelvaLix.Presentation;

namespace MelvaLix
{
    #region Entry Point
    /// <summary>
    /// The main class.
    /// </summary>
    sealed class MelvaLixGame : Game
    {
        #region Fields
        GraphicsDeviceManager _graphics;
        GamePadState _gamePadState;
        MenuScreen _menuScreen;
        LoadingScreen _loadingScreen;
        PlayScreen _playScreen;
        PlayStatusScreen _playStatusScreen;
        PauseScreen _pauseScreen;
        #endregion // Fields

        #region Initialization

        public MelvaLixGame()
            : base()
        {
            _graphics = new GraphicsDeviceManager(this);

            IsFixedTimeStep = true;
            // With IsFixedTimeStep set, a 20 ms step gives 1000 / 20 = 50 Update calls per second
            // of game time.
            TargetElapsedTime = new TimeSpan(0, 0, 0, 0, 20);

            _graphics.PreferredBackBufferHeight = 720;
            _graphics.PreferredBackBufferWidth = 1280;
            _graphics.SynchronizeWithVerticalRetrace = true;
            // Bgr565 packs each pixel into 16 bits: 5 for red, 6 for green, 5 for blue.
            _graphics.PreferredBackBufferFormat = SurfaceFormat.Bgr565;

            _graphics.ApplyChanges();
        }
        #endregion // Initialization

        #region Properties
        /// <summary>
        /// Holds the first gamepad's state as sampled at the start of the current Update, so every
        /// screen reads the same input within one tick.
        /// </summary>
        public GamePadState CurrentGamePadState
        {
            get { return _gamePadState; }
            set { _gamePadState = value; }
        }

        public MenuScreen MenuScreen
        {
            get { return _menuScreen; }
        }

        public LoadingScreen LoadingScreen
        {
            get { return _loadingScreen; }
        }

        public PlayScreen PlayScreen
        {
            get { return _playScreen; }
        }

        public PlayStatusScreen PlayStatusScreen
        {
            get { return _playStatusScreen; }
        }

        public PauseScreen PauseScreen
        {
            get { return _pauseScreen; }
        }
        #endregion // Properties

        #region Entry Point

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Run blocks until the game exits, then the using block disposes the game.
            using (var game = new MelvaLixGame()) { game.Run(); }
        }
        #endregion

        #region XNA Methods

        protected override void Initialize()
        {
            _menuScreen = new MenuScreen(this);
            _loadingScreen = new LoadingScreen(this);
            _playScreen = new PlayScreen(this);
            _playStatusScreen = new PlayStatusScreen(this);
            _pauseScreen = new PauseScreen(this);

            Components.Add(_menuScreen);
            Components.Add(_loadingScreen);
            Components.Add(_playScreen);
            Components.Add(_playStatusScreen);
            Components.Add(_pauseScreen);

            // base.Initialize initializes every registered component, so each screen's own setup
            // has run before the screens are switched on or off below.
            base.Initialize();

            _menuScreen.TurnOn();
            _loadingScreen.TurnOff();
            _playScreen.TurnOff();
            _playStatusScreen.TurnOff();
            _pauseScreen.TurnOff();
        }

        protected override void Update(GameTime gameTime)
        {
            // Sampling before base.Update means components updating in this tick read this tick's
            // input.
            _gamePadState = GamePad.GetState(PlayerIndex.One);

            base.Update(gameTime);
        }
        #endregion
    }
    #endregion
}
