/*
 * Tests that drive a real DorteNoGame. xUnit builds a new instance for each test, so each test
 * gets its own game, which has already run one frame. The tests then advance only its Level with a
 * fixed 1/60 s GameTime, feed keyboard states through HandleInput, and move objects or the camera
 * directly. They read game objects back from the physics world through fixture user data, and read
 * pixels back by drawing the level into an off-screen target.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SytaVio.Camera;
using Xunit;

// One Game, and so one window, at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorteNo.Tests
{
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Elapsed time is TicksPerSecond / 60 in integer ticks, 10,000,000 / 60 = 166,666. Sixty
        /// frames therefore make 9,999,960 ticks, just under one second, which is why the tests
        /// compare tick counts rather than seconds.
        /// </summary>
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60));
        readonly DorteNoGame game = new DorteNoGame();

        public GameTests()
        {
            game.RunOneFrame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        Player Player
        {
            get { return game.Player; }
        }

        Walrus Walrus
        {
            // Single throws unless the world holds exactly one body tagged as a Walrus.
            get { return Bodies<Walrus>().Single(); }
        }

        T[] Bodies<T>()
        {
            // Only the first fixture's UserData of each body is checked; OfType drops bodies
            // tagged with other types or null.
            return game.World.BodyList.Select(b => b.FixtureList[0].UserData).OfType<T>().ToArray();
        }

        void Step(int frames)
        {
            // Each step updates the level alone, not a whole game frame, so keys reach it only
            // through the HandleInput calls in the tests.
            for (int i = 0; i < frames; i++)
                game.Level.Update(frame);
        }

        void StepUntil(double seconds)
        {
            // The loop stops on the first frame where the level clock reaches the target. The
            // 100000-frame cap ends the loop if the clock never advances, for example while the
            // round is not started.
            for (int i = 0; i < 100000 && game.Level.Time.TotalSeconds < seconds; i++)
                Step(1);
        }

        Color[] Render()
        {
            RenderTarget2D target = new RenderTarget2D(game.GraphicsDevice, Config.ScreenWidth, Config.ScreenHeight);
            // The level is drawn into this target, then the back buffer is restored before GetData
            // reads the target.
            game.GraphicsDevice.SetRenderTarget(target);
            game.Level.Draw(new SpriteBatch(game.GraphicsDevice));
            game.GraphicsDevice.SetRenderTarget(null);
            // Pixels come back row by row, so the pixel at (x, y) is at index y * ScreenWidth + x.
            Color[] pixels = new Color[Config.ScreenWidth * Config.ScreenHeight];
            target.GetData(pixels);
            return pixels;
        }

        static void Near(Vector2 expected, Vector2 actual)
        {
            // Two positions count as equal when they are at most 0.01 world units apart.
            Assert.InRange(Vector2.Distance(expected, actual), 0, 0.01f);
        }

        [Fact]
        public void RoundWaitsForEnterThenScrollsAndCountsAndRestartsWithNoLivesLeft()
        {
            Assert.Equal(Config.ScreenWidth, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(Config.ScreenHeight, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            float walrusX = Walrus.Position.X;
            // Before Enter, neither the level clock nor the walrus moves.
            Step(30);
            Assert.Equal(TimeSpan.Zero, game.Level.Time);
            Assert.Equal(walrusX, Walrus.Position.X);

            game.HandleInput(new KeyboardState(Keys.Enter));
            Step(60);
            Assert.Equal(60 * frame.ElapsedGameTime.Ticks, game.Level.Time.Ticks);
            // Sixty frames after Enter move the walrus 6 units, 0.1 per frame.
            Assert.Equal(walrusX + 6, Walrus.Position.X, 3);

            Level round = game.Level;
            // Three deaths take all three lives. The next real game frame swaps in a new,
            // unstarted level and a player with three lives.
            Player.Die();
            Player.Die();
            Player.Die();
            game.RunOneFrame();
            Assert.NotSame(round, game.Level);
            Assert.False(game.Level.IsStarted);
            Assert.Equal(3, Player.Lifes);
        }

        [Fact]
        public void CameraKeepsItsLimitsAndPutsPositionAtScreenCentre()
        {
            // The expected results show the position clamped into x 0..100 and y 0..10, and zoom
            // into 0.5..2. So (-50, 500) becomes (0, 10) and a zoom of 5 becomes 2.
            Camera2D camera = new Camera2D(new Vector2(-50, 500), 0, 100, 0, 10, 1280, 720, 0.5f, 2);
            camera.Zoom = 5;
            camera.Update(frame);
            Assert.Equal(new Vector2(0, 10), camera.Position);
            Assert.Equal(2, camera.Zoom);
            // The view matrix maps the camera position onto the screen centre.
            Assert.Equal(camera.ScreenCenter, Vector2.Transform(camera.Position, camera.View));
        }

        [Fact]
        public void ControlRunsJumpsFromTheGroundOnlyAndHoldsThePlayerInView()
        {
            Step(10);
            // Larger Y is further down here: the player rests at y = 4.625 and a jump gives
            // negative Y velocity.
            Near(new Vector2(0, 4.625f), Player.Position);
            game.HandleInput(new KeyboardState(Keys.Right));
            Step(20);
            Assert.Equal(3, Player.Position.X, 1);
            game.HandleInput(new KeyboardState(Keys.Space));
            Step(10);
            float rising = Player.Box.Body.LinearVelocity.Y;
            Assert.True(rising < 0);
            game.HandleInput(new KeyboardState(Keys.Up));
            // Up pressed in mid-air leaves the vertical velocity unchanged.
            Assert.Equal(rising, Player.Box.Body.LinearVelocity.Y);
            game.HandleInput(new KeyboardState());
            Step(120);
            Assert.Equal(4.625f, Player.Position.Y, 2);

            // The view is 20 by 11 meters around the camera, which waits at the origin.
            Player.Position = new Vector2(12, -8);
            Step(1);
            // The expected numbers are the clamped results: (12, -8) comes back as (9.625, -5),
            // and x = -12 as -9.625.
            Near(new Vector2(10 - 0.375f, -5), Player.Position);
            Player.Position = new Vector2(-12, 0);
            Step(1);
            Assert.Equal(-10 + 0.375f, Player.Position.X, 2);
            Assert.True(game.Level.PlayerisOutScreen);
            Player.Position = new Vector2(0, 0);
            Step(1);
            Assert.False(game.Level.PlayerisOutScreen);
        }

        [Fact]
        public void FallingThroughAGapCostsOneLifeAndBringsThePlayerBackInView()
        {
            // The player is placed on the floor line at x = 8.6, and 120 frames later has lost one
            // life and is back inside the 20 by 11 view.
            Player.Position = new Vector2(8.6f, 4.625f);
            Step(60);
            Step(60);
            Assert.Equal(2, Player.Lifes);
            Assert.InRange(Player.Position.X, -10, 10);
            Assert.InRange(Player.Position.Y, -5.5f, 5.5f);
        }

        [Fact]
        public void WalrusHoldsTheEatenPlayerUntilHisMealEndsThenRunsAgain()
        {
            // The round is started directly instead of through Enter.
            game.Level.IsStarted = true;
            Player.Position = Walrus.Position;
            Step(2);
            Assert.Equal(Walrus.State.Eat, Walrus.CurrentState);
            int held = 0;
            for (; held < 100 && Player.Lifes == 3; held++)
            {
                // While eaten, the player stays at an offset of (Width / 1.7, Height / 3) from the
                // walrus each frame until the life is lost.
                Near(Walrus.Position + new Vector2(Walrus.Width / 1.7f, Walrus.Height / 3), Player.Position);
                Step(1);
            }
            // The meal lasts 30 to 40 frames. One frame after it ends, the walrus runs again.
            Assert.InRange(held, 30, 40);
            Assert.Equal(2, Player.Lifes);
            Step(1);
            Assert.Equal(Walrus.State.Run, Walrus.CurrentState);

            Player.Position = Walrus.Position;
            Step(2);
            Assert.Equal(Walrus.State.Eat, Walrus.CurrentState);
            // A second catch starts a new eating animation rather than reusing the ended one.
            Assert.False(Walrus.CurrentAnimation.IsEnded);
        }

        [Fact]
        public void MapObjectsComeBackOneCycleAfterTheirOwnPlace()
        {
            // The cycle is 13300 / 64 = 207.8125. The platform starts at 4100 / 64 = 64.0625.
            float cycle = 13300 / 64f;
            Floor floor = Bodies<Floor>().Single(f => f.Position.X == 0);
            Platform platform = Bodies<Platform>().Single(p => p.Position.X == 4100 / 64f);
            // The player is put mid-air in the view each time, away from the walrus.
            game.Level.TranslateCamera(25, 0);
            Player.Position = new Vector2(25, 0);
            Step(1);
            // With the camera at x = 25, the floor at 0 has already moved one cycle ahead, but the
            // platform has not.
            Assert.Equal(cycle, floor.Position.X);
            Assert.Equal(4100 / 64f, platform.Position.X);
            game.Level.TranslateCamera(cycle, 0);
            Player.Position = new Vector2(25 + cycle, 0);
            Step(1);
            Assert.Equal(2 * cycle, floor.Position.X);
            Assert.Equal(4100 / 64f + cycle, platform.Position.X);
        }

        [Fact]
        public void BonusesComeFromSecondThreeAndALifeAtSecond45AndItemsLeftBehindGo()
        {
            game.Level.IsStarted = true;
            StepUntil(3);
            // No item exists before second 3. All 20 bonuses appear together on the next frame.
            Assert.Empty(Bodies<Item>());
            Step(1);
            Bonus[] bonuses = Bodies<Bonus>();
            Assert.Equal(20, bonuses.Length);
            // 1024 to 2048 px ahead of the pixel camera, a frame behind the view 8 m right of the
            // walrus.
            Assert.All(bonuses, b => Assert.InRange(b.Position.X - Walrus.Position.X - 8, 15.8f, 32));

            StepUntil(45);
            Assert.Empty(Bodies<Life>());
            // A single Life appears after second 45. By then none of the first bonuses are left in
            // the world.
            Step(1);
            Assert.Single(Bodies<Life>());
            Assert.Empty(bonuses.Intersect(Bodies<Bonus>()));
        }

        [Fact]
        public void TouchingABonusOrALifeCountsOnceAndTheBonusLeavesTheWorld()
        {
            Step(10);
            // Items are created directly, and a bonus and a new Life are put on the player.
            game.Level.CreateItems();
            Bonus bonus = Bodies<Bonus>()[0];
            bonus.Position = Player.Position;
            new Life(game.World, Player.Position);
            Step(5);
            // After five frames each item has counted once: 1 bonus, 100 points, 4 lives. The
            // bonus body is also gone from the world.
            Assert.Equal(1, Player.Bonus);
            Assert.Equal(100, Player.Score);
            Assert.Equal(4, Player.Lifes);
            Assert.DoesNotContain(bonus.Box.Body, game.World.BodyList);
        }

        [Fact]
        public void F1TogglesTheDebugViewOncePerPressAndWasdMovesItsCamera()
        {
            Color[] normal = Render();
            game.HandleInput(new KeyboardState(Keys.F1));
            // F1 held over two input calls toggles the debug view once. D during that frame moves
            // the walrus to 0.2 from x = -8.
            game.HandleInput(new KeyboardState(Keys.F1, Keys.D));
            Step(1);
            Assert.NotEqual(normal, Render());
            Assert.Equal(0.2f, Walrus.Position.X - (-8f), 3);

            game.HandleInput(new KeyboardState());
            // After a release, F1 with D again leaves that walrus offset unchanged.
            game.HandleInput(new KeyboardState(Keys.F1, Keys.D));
            Step(1);
            Assert.Equal(0.2f, Walrus.Position.X - (-8f), 3);
        }

        [Fact]
        public void ParallaxBandsSpanTheScreenAfterTheCameraPassesTheirEnd()
        {
            game.Level.TranslateCamera(50, 0);
            Step(2);
            Color[] pixels = Render();
            // The backdrop colour is sampled at x = 1000, y = 120.
            Color backdrop = pixels[120 * Config.ScreenWidth + 1000];
            Color[] bands = new[] { 185, 260, 360, 460 }.Select(y =>
            {
                // Each of the four rows must hold one single colour over the whole screen width.
                Color[] row = pixels.Skip(y * Config.ScreenWidth).Take(Config.ScreenWidth).Distinct().ToArray();
                Assert.Single(row);
                return row[0];
            }).ToArray();
            // The four bands must differ from each other and from the backdrop.
            Assert.Equal(4, bands.Distinct().Count());
            Assert.DoesNotContain(backdrop, bands);
        }
    }
}
