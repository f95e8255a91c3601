/*
 * Draws an animated notification banner and plays a sound cue when each queued message begins.
 * Each nested sequence class draws one layer (the background, the text, or a logo) using the
 * current message, the time since its own delay, and the screen offset from FindOffset. The base
 * Toast draws whatever sequences its controller's enumerator yields on each frame.
 * LoadGraphicsContent registers the timeline: the background and text fade in, hold, and fade out
 * over 8.5 seconds, while the logos swap and pulse inside the left background segment. The audio
 * engine and banks are created in the constructor, pumped in Update, and released in Dispose.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using System;

namespace NorvoMex.GameFx
{
    /// <summary>
    /// Implements Xbox Live Acheivement Unlocked Toast!
    /// </summary>
    public sealed class AcheivementToast : Toast
    {
        #region Sequences

        // Background segments.
        private static readonly Rectangle BackgroundLeft = new Rectangle(0, 0, 60, 45);
        /// <summary>
        /// The middle segment's 23-pixel-wide source is stretched horizontally to the message width
        /// plus 40, so the banner fits any text length.
        /// </summary>
        private static readonly Rectangle BackgroundMiddle = new Rectangle(58, 0, 23, 45);
        /// <summary>
        /// The right cap is drawn unscaled at the end of the stretched middle, so the banner's
        /// total width is 60 + (message width + 40) + 28.
        /// </summary>
        private static readonly Rectangle BackgroundRight = new Rectangle(100, 0, 28, 45);

        // Xbox logo.
        private static readonly Rectangle XboxLogo = new Rectangle(41, 49, 34, 34);

        // XNA Logo.
        private static readonly Rectangle XNALogo = new Rectangle(74, 48, 34, 34);

        // Guide Bars.
        private static readonly Rectangle GuideBars = new Rectangle(3, 48, 34, 34);

        // Pulsing bars.
        private static readonly Rectangle PulsingBars = new Rectangle(4, 90, 34, 34);

        // Represents the background fade in.
        private sealed class BackgroundFadeInSequence : Texture2DSequence
        {
            public BackgroundFadeInSequence(TimeSpan delay, TimeSpan length, Texture2DResources resources) : base(delay, length, resources) { }

            /// <summary>
            /// total runs from 0 to 1 across this sequence's Length. Alpha and the middle width
            /// both follow a SmoothStep curve over it. For example, with Length 0.5 s and elapsed
            /// 0.25 s, total is 0.5, so alpha is 0.5 and a 200-pixel message gets a middle of
            /// SmoothStep(0, 240, 0.5) = 120 pixels.
            /// </summary>
            public override void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset)
            {
                // Always sequence based on the length of the animation!
                double total = elapsed.TotalSeconds / Length.TotalSeconds;

                // Compute the shared tint.
                float alpha = MathHelper.SmoothStep(0.0f, 1.0f, (float)total);
                // A white tint leaves the texture's colours unchanged and only scales its opacity
                // by alpha.
                Color tint = new Color(new Vector4(1.0f, 1.0f, 1.0f, alpha));

                // Left hand side.
                batch.Draw(Resources.Texture, offset, BackgroundLeft, tint);

                // Calculate middle's rectangle.
                Rectangle rectangle = Rectangle.Empty;

                // Build rectangle!
                rectangle.X = (int)offset.X + BackgroundLeft.Width;
                rectangle.Y = (int)offset.Y;
                rectangle.Height = BackgroundMiddle.Height;
                // The middle grows from 0 to message.Width + 40. The right cap is placed at the
                // end of the middle, so it slides outward from the fixed left edge as the banner
                // opens.
                rectangle.Width = (int)MathHelper.SmoothStep(0.0f, message.Width + 40, (float)total);

                // Paint middle.
                batch.Draw(Resources.Texture, rectangle, BackgroundMiddle, tint);

                // Translate to right hand side!
                offset.X = rectangle.X + rectangle.Width;

                // Paint right hand edge.
                batch.Draw(Resources.Texture, offset, BackgroundRight, tint);
            }
        }

        // Represents the background core.
        private sealed class BackgroundSequence : Texture2DSequence
        {
            public BackgroundSequence(TimeSpan delay, TimeSpan length, Texture2DResources resources) : base(delay, length, resources) { }

            /// <summary>
            /// This is the hold phase between the fade-in and the fade-out. It draws the full-width
            /// banner fully opaque, so it matches the last frame of the fade-in and the first frame
            /// of the fade-out.
            /// </summary>
            public override void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset)
            {
                // Left hand side.
                batch.Draw(Resources.Texture, offset, BackgroundLeft, Color.White);

                // Calculate middle's rectangle.
                Rectangle rectangle = Rectangle.Empty;

                // Build rectangle!
                rectangle.X = (int)offset.X + BackgroundLeft.Width;
                rectangle.Y = (int)offset.Y;
                rectangle.Height = BackgroundMiddle.Height;
                // This gives 20 pixels of padding on each side of the text, matching the +20 the
                // text sequences add after the left segment. For a 200-pixel message, the middle
                // is 240 pixels and the right cap sits at offset.X + 300.
                rectangle.Width = message.Width + 40;

                // Paint middle.
                batch.Draw(Resources.Texture, rectangle, BackgroundMiddle, Color.White);

                // Translate to right hand side!
                offset.X = rectangle.X + rectangle.Width;

                // Paint right hand edge.
                batch.Draw(Resources.Texture, offset, BackgroundRight, Color.White);
            }
        }

        // Represents the background fading out.
        private sealed class BackgroundFadeOutSequence : Texture2DSequence
        {
            public BackgroundFadeOutSequence(TimeSpan delay, TimeSpan length, Texture2DResources resources) : base(delay, length, resources) { }

            /// <summary>
            /// This mirrors the fade-in: alpha falls from 1 to 0 and the middle shrinks, so the
            /// right cap slides back toward the left cap.
            /// </summary>
            public override void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset)
            {
                // Always sequence based on the length of the animation!
                double total = elapsed.TotalSeconds / Length.TotalSeconds;

                // Compute the shared tint.
                float alpha = MathHelper.SmoothStep(1.0f, 0.0f, (float)total);
                Color tint = new Color(new Vector4(1.0f, 1.0f, 1.0f, alpha));

                // Left hand side.
                batch.Draw(Resources.Texture, offset, BackgroundLeft, tint);

                // Calculate middle's rectangle.
                Rectangle rectangle = Rectangle.Empty;

                // Build rectangle!
                rectangle.X = (int)offset.X + BackgroundLeft.Width;
                rectangle.Y = (int)offset.Y;
                rectangle.Height = BackgroundMiddle.Height;
                // The middle shrinks from the full hold width to 0 as total goes from 0 to 1.
                rectangle.Width = (int)MathHelper.SmoothStep(message.Width + 40, 0, (float)total);

                // Paint middle.
                batch.Draw(Resources.Texture, rectangle, BackgroundMiddle, tint);

                // Translate to right hand side!
                offset.X = rectangle.X + rectangle.Width;

                // Paint right hand edge.
                batch.Draw(Resources.Texture, offset, BackgroundRight, tint);
            }
        }

        // Represents the logo used in our sequence.
        private sealed class LogoSequence : Texture2DSequence
        {
            // Used for transitioning.
            private readonly float _scaleFrom, _scaleTo;
            /// <summary>
            /// Scale and alpha move between these from and to values over Length. Equal from and to
            /// values hold the logo steady.
            /// </summary>
            private readonly float _alphaFrom, _alphaTo;

            // Contains the source rectangle.
            private readonly Rectangle _source;

            // True if this can be flipped.  Otherwise false.
            private readonly bool _flippable;

            /// <summary>
            /// source selects the sprite region within the shared texture. flippable enables the
            /// per-player mirroring in Draw.
            /// </summary>
            public LogoSequence(TimeSpan delay, TimeSpan length, Texture2DResources resources,
                Rectangle source, float scaleFrom, float scaleTo, float alphaFrom, float alphaTo, bool flippable)
                : base(delay, length, resources)
            {
                _source = source;
                _scaleFrom = scaleFrom;
                _scaleTo = scaleTo;
                _alphaFrom = alphaFrom;
                _alphaTo = alphaTo;
                _flippable = flippable;
            }

            /// <summary>
            /// The origin is the centre of the source region, so scaling grows or shrinks the logo
            /// around a fixed point instead of its corner. For the 34x34 bars, the origin is
            /// (17,17), so at scale 1.75 a 59.5-pixel sprite is drawn centred at offset + (24,23),
            /// inside the 60x45 left segment.
            /// </summary>
            public override void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset)
            {
                // Always sequence based on the length of the animation!
                double total = elapsed.TotalSeconds / Length.TotalSeconds;

                // Compute the shared tint and scale.
                float alpha = MathHelper.SmoothStep(_alphaFrom, _alphaTo, (float)total);
                float scale = MathHelper.SmoothStep(_scaleFrom, _scaleTo, (float)total);
                Color tint = new Color(new Vector4(1.0f, 1.0f, 1.0f, alpha));

                // Compute the origins.
                Vector2 origins = new Vector2(_source.Width / 2, _source.Height / 2);

                // Determine if flipping...
                SpriteEffects flipping = SpriteEffects.None;

                // Do flipping.
                if (_flippable)
                {
                    // Player Two mirrors horizontally, Three mirrors vertically, and Four mirrors
                    // both. Player One and any other index draw unflipped, so one bar graphic
                    // yields four orientations.
                    switch (message.Player)
                    {
                        case PlayerIndex.Two: flipping = SpriteEffects.FlipHorizontally; break;
                        case PlayerIndex.Three: flipping = SpriteEffects.FlipVertically; break;
                        case PlayerIndex.Four: flipping = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically; break;
                    }
                }

                // Adjust offset.
                offset += new Vector2(24f, 23f);

                // Draw!
                batch.Draw(Resources.Texture, offset, _source, tint, 0.0f, origins, scale, flipping, 0.0f);
            }
        }

        // Text sequence, fading in.
        private sealed class TextFadeInSequence : SpriteFontSequence
        {
            public TextFadeInSequence(TimeSpan delay, TimeSpan length, SpriteFontResources resources) : base(delay, length, resources) { }

            /// <summary>
            /// The text fades in over 0.75 s. Its position matches TextSequence, so the text does
            /// not jump when the hold phase begins.
            /// </summary>
            public override void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset)
            {
                // Always sequence based on the length of the animation!
                double total = elapsed.TotalSeconds / Length.TotalSeconds;

                // Compute the shared tint.
                float alpha = MathHelper.SmoothStep(0.0f, 1.0f, (float)total);
                Color tint = new Color(new Vector4(1.0f, 1.0f, 1.0f, alpha));

                // Update title!
                Vector2 position = new Vector2(offset.X + BackgroundLeft.Width + 20f + message.TitleOffset, offset.Y + 3f);
                // TitleOffset centres the shorter line within message.Width. For a 120-pixel title
                // and a 200-pixel description, Width is 200 and TitleOffset is (120-200)/-2 = 40,
                // so the title starts 40 pixels further right than the description.
                batch.DrawString(Resources.TitleFont, message.Title, position, tint);

                // Update description!
                position = new Vector2(offset.X + BackgroundLeft.Width + 20f + message.DescriptionOffset, offset.Y + 20f);
                // The description sits 17 pixels below the title row, inside the 45-pixel-high
                // background.
                batch.DrawString(Resources.DescriptionFont, message.Description, position, tint);
            }
        }

        // Text sequence, core.
        private sealed class TextSequence : SpriteFontSequence
        {
            public TextSequence(TimeSpan delay, TimeSpan length, SpriteFontResources resources) : base(delay, length, resources) { }

            /// <summary>
            /// This is the hold phase: both lines are drawn fully opaque at the same positions used
            /// by the fade sequences.
            /// </summary>
            public override void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset)
            {
                // Update title!
                Vector2 position = new Vector2(offset.X + BackgroundLeft.Width + 20f + message.TitleOffset, offset.Y + 3f);
                batch.DrawString(Resources.TitleFont, message.Title, position, Color.White);

                // Update description!
                position = new Vector2(offset.X + BackgroundLeft.Width + 20f + message.DescriptionOffset, offset.Y + 20f);
                batch.DrawString(Resources.DescriptionFont, message.Description, position, Color.White);
            }
        }

        // Text sequence, fading out
        private sealed class TextFadeOutSequence : SpriteFontSequence
        {
            public TextFadeOutSequence(TimeSpan delay, TimeSpan length, SpriteFontResources resources) : base(delay, length, resources) { }

            /// <summary>
            /// Only the alpha changes during the fade-out; the text stays at its hold position
            /// while the background shrinks beneath it.
            /// </summary>
            public override void Draw(SpriteBatch batch, Message message, TimeSpan elapsed, Vector2 offset)
            {
                // Always sequence based on the length of the animation!
                double total = elapsed.TotalSeconds / Length.TotalSeconds;

                // Compute the shared tint.
                float alpha = MathHelper.SmoothStep(1.0f, 0.0f, (float)total);
                Color tint = new Color(new Vector4(1.0f, 1.0f, 1.0f, alpha));

                // Update title!
                Vector2 position = new Vector2(offset.X + BackgroundLeft.Width + 20f + message.TitleOffset, offset.Y + 3f);
                batch.DrawString(Resources.TitleFont, message.Title, position, tint);

                // Update description!
                position = new Vector2(offset.X + BackgroundLeft.Width + 20f + message.DescriptionOffset, offset.Y + 20f);
                batch.DrawString(Resources.DescriptionFont, message.Description, position, tint);
            }
        }

        #endregion
        #region Member Variables

        // Used as the sound engine for our sound fx.
        private AudioEngine _engine;
        /// <summary>
        /// The wave bank and sound bank are both created against _engine, which must exist first.
        /// </summary>
        private WaveBank _wavebank;
        private SoundBank _soundbank;

        #endregion
        #region Constructors

        /// <summary>
        /// Created a new AcheivementToast.
        /// </summary>
        /// <param name="game">Game being managed by.</param>
        public AcheivementToast(Game game) : base(game, "Content/AcheivementToast", "Content/AcheivementToast-Title", "Content/AcheivementToast-Description")
        {
            // Load sound fx.
            _engine = new AudioEngine("Content\\AcheivementToast.Xbox360.xgs");
            // The audio objects are created in the constructor rather than in LoadGraphicsContent,
            // so they live for the whole component lifetime and are released only in Dispose.
            _wavebank = new WaveBank(_engine, "Content\\AcheivementToast.Xbox360.xwb");
            _soundbank = new SoundBank(_engine, "Content\\AcheivementToast.Xbox360.xsb");
        }

        #endregion
        #region Component Overrides

        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The banks are disposed before the engine they were created from, in the reverse
            // order of their creation.
            base.Dispose(disposing);

            if (disposing)
            {
                if (_soundbank != null) _soundbank.Dispose();
                if (_wavebank != null) _wavebank.Dispose();
                if (_engine != null) _engine.Dispose();
            }

            // Clearing the fields makes the null check in OnDequeue skip the cue once the
            // component has been disposed.
            _soundbank = null;
            _wavebank = null;
            _engine = null;
        }

        #endregion
        #region Base Class Overrides

        /// <summary>
        /// Finds the offset.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="result"></param>
        protected override void FindOffset(Message message, out Vector2 result)
        {
            // Get viewport.
            Viewport viewport = GraphicsDevice.Viewport;

            // Find X / Y.
            result = new Vector2(viewport.Width * 0.5f, viewport.Height - (viewport.Height * SafeZone));

            // Adjust for width of data, padding and images.
            result.X -= (message.Width * 0.5f + 20f + BackgroundLeft.Width * 0.5f + BackgroundRight.Width * 0.5f);
            // The subtraction removes half the full banner width: (60 + Width + 40 + 28) / 2 =
            // Width/2 + 20 + 30 + 14. For a 1280x720 viewport, SafeZone 0.1 and Width 200, X = 640
            // - 164 = 476 and Y = 720 - 72 - 45 = 603. The banner then spans 476 to 804, centred
            // on 640.
            result.Y -= BackgroundLeft.Height;

            // Round down.
            result.X = (int)result.X;
            // Casting to int keeps the sprites on whole pixels, consistent with the integer
            // rectangle the background sequences build from this offset.
            result.Y = (int)result.Y;
        }

        /// <summary>
        /// Called when a message is dequeued.
        /// </summary>
        public override void OnDequeue()
        {
            // Play overload.
            if (_soundbank != null)
            {
                // Toast.Update calls OnDequeue right after starting the animation for a newly
                // dequeued message, so this cue plays once per message.
                _soundbank.PlayCue("Acheivement Unlocked");
            }
        }

        /// <summary>
        /// Updates the component.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // Pass up.
            base.Update(gameTime);

            // Update audio.
            _engine.Update();
        }

        /// <summary>
        /// Frees resources held within this instance.
        /// </summary>
        /// <param name="unloadAllContent">True if freeing all content.</param>
        protected override void UnloadGraphicsContent(bool unloadAllContent)
        {
            // This only forwards to the base class; the audio objects are released in Dispose
            // instead.
            base.UnloadGraphicsContent(unloadAllContent);
        }

        /// <summary>
        /// Loads content from the disk.
        /// </summary>
        /// <param name="loadAllContent">True if loading all content.</param>
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            // Pass up first.
            base.LoadGraphicsContent(loadAllContent);

            // Load content.
            if (loadAllContent)
            {
                // Create resources.
                Texture2DResources textureResources;
                SpriteFontResources spriteFontResources;
                // The wrappers take the texture and fonts that base.LoadGraphicsContent loaded
                // just above. That call must therefore run first, or every sequence would capture
                // null resources.
                BuildResources(out textureResources, out spriteFontResources);

                // Background...
                Controller.Add(new BackgroundFadeInSequence(
                    TimeSpan.FromSeconds(0.0), TimeSpan.FromSeconds(0.5), textureResources));
                // Background timeline: fade-in from 0 to 0.5 s, hold from 0.5 to 8.0 s, and
                // fade-out from 8.0 to 8.5 s. Each Delay + Length equals the next Delay, so there
                // is no gap or overlap.
                Controller.Add(new BackgroundSequence(
                    TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(7.5), textureResources));
                Controller.Add(new BackgroundFadeOutSequence(
                    TimeSpan.FromSeconds(8.0), TimeSpan.FromSeconds(0.5), textureResources));

                // Text...
                Controller.Add(new TextFadeInSequence(
                    TimeSpan.FromSeconds(0.0), TimeSpan.FromSeconds(0.75), spriteFontResources));
                // The text fades in more slowly than the background (0 to 0.75 s), holds until 8.0
                // s, then fades out alongside the background by 8.5 s.
                Controller.Add(new TextSequence(
                    TimeSpan.FromSeconds(0.75), TimeSpan.FromSeconds(7.25), spriteFontResources));
                Controller.Add(new TextFadeOutSequence(
                    TimeSpan.FromSeconds(8.0), TimeSpan.FromSeconds(0.5), spriteFontResources));

                // Animating Logos...
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(0.25), TimeSpan.FromSeconds(0.50), textureResources, GuideBars, 1.75f, 1.00f, 0.00f, 1.00f, true));
                // The guide bars shrink from 1.75 while fading in (0.25 to 0.75 s) and hold until
                // 7.75 s. They then grow to 1.5 by 8.15 s and finally shrink to 0.25 while fading
                // out by 8.5 s.
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(0.75), TimeSpan.FromSeconds(7.00), textureResources, GuideBars, 1.00f, 1.00f, 1.00f, 1.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(7.75), TimeSpan.FromSeconds(0.40), textureResources, GuideBars, 1.00f, 1.50f, 1.00f, 1.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(8.15), TimeSpan.FromSeconds(0.35), textureResources, GuideBars, 1.50f, 0.25f, 1.00f, 0.00f, true));
                // The pulsing bars flash four times, starting at 1.0, 2.75, 4.5 and 6.0 s. Each
                // flash fades in over 0.25 s and out over 0.15 s, and all use player flipping like
                // the guide bars.
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(1.00), TimeSpan.FromSeconds(0.25), textureResources, PulsingBars, 1.00f, 1.00f, 0.00f, 1.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(1.25), TimeSpan.FromSeconds(0.15), textureResources, PulsingBars, 1.00f, 1.00f, 1.00f, 0.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(2.75), TimeSpan.FromSeconds(0.25), textureResources, PulsingBars, 1.00f, 1.00f, 0.00f, 1.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(3.00), TimeSpan.FromSeconds(0.15), textureResources, PulsingBars, 1.00f, 1.00f, 1.00f, 0.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(4.50), TimeSpan.FromSeconds(0.25), textureResources, PulsingBars, 1.00f, 1.00f, 0.00f, 1.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(4.75), TimeSpan.FromSeconds(0.15), textureResources, PulsingBars, 1.00f, 1.00f, 1.00f, 0.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(6.00), TimeSpan.FromSeconds(0.25), textureResources, PulsingBars, 1.00f, 1.00f, 0.00f, 1.00f, true));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(6.25), TimeSpan.FromSeconds(0.15), textureResources, PulsingBars, 1.00f, 1.00f, 1.00f, 0.00f, true));
                // The Xbox logo grows in at 0.5 s and holds until 2.75 s. It then shrinks to 0.7
                // while fading out, handing over to the XNA logo. It returns from 0.5 at 5.0 s,
                // holds until 7.5 s, and shrinks away by 7.75 s, just as the guide bars start to
                // grow.
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(0.50), TimeSpan.FromSeconds(0.25), textureResources, XboxLogo, 0.25f, 0.95f, 0.00f, 1.00f, false));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(0.75), TimeSpan.FromSeconds(2.00), textureResources, XboxLogo, 0.95f, 0.95f, 1.00f, 1.00f, false));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(2.75), TimeSpan.FromSeconds(0.25), textureResources, XboxLogo, 0.95f, 0.70f, 1.00f, 0.00f, false));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(5.00), TimeSpan.FromSeconds(0.25), textureResources, XboxLogo, 0.50f, 0.95f, 0.00f, 1.00f, false));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(5.25), TimeSpan.FromSeconds(2.25), textureResources, XboxLogo, 0.95f, 0.95f, 1.00f, 1.00f, false));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(7.50), TimeSpan.FromSeconds(0.25), textureResources, XboxLogo, 0.95f, 0.25f, 1.00f, 0.00f, false));
                // The XNA logo grows from 0.7 during the same 2.75 to 3.0 s window in which the
                // Xbox logo shrinks to 0.7, so the two cross-fade at equal scale. It holds until
                // 5.0 s, then fades as the Xbox logo reappears.
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(2.75), TimeSpan.FromSeconds(0.25), textureResources, XNALogo, 0.70f, 0.95f, 0.00f, 1.00f, false));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(3.00), TimeSpan.FromSeconds(2.00), textureResources, XNALogo, 0.95f, 0.95f, 1.00f, 1.00f, false));
                Controller.Add(new LogoSequence(TimeSpan.FromSeconds(5.00), TimeSpan.FromSeconds(0.25), textureResources, XNALogo, 0.95f, 0.70f, 1.00f, 0.00f, false));
            }
        }

        #endregion
    }
}
