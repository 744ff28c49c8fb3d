using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DorteNo
{
    /// <summary>
    /// Opens the window and plays rounds of level 1.
    /// </summary>
    class DorteNoGame : Game
    {
        /// <summary>
        /// Meters the debug camera moves a frame while W/A/S/D is held.
        /// </summary>
        const float DebugCameraSpeed = 0.2f;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        World world;
        Player player;
        Level level;
        KeyboardState previousKeyboard;
        bool isDebugging;

        public DorteNoGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Config.ScreenWidth;
            graphics.PreferredBackBufferHeight = Config.ScreenHeight;
            Content.RootDirectory = "Content";
        }
        #region Attributes
        /// <summary>
        /// Gets the physics world of the current round
        /// </summary>
        public World World
        {
            get { return world; }
        }

        /// <summary>
        /// Gets the player of the current round
        /// </summary>
        public Player Player
        {
            get { return player; }
        }

        /// <summary>
        /// Gets the level of the current round
        /// </summary>
        public Level Level
        {
            get { return level; }
        }
        #endregion

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            NewRound();
        }

        /// <summary>
        /// Sets up level 1 with a new player standing on the first floor, waiting for Enter
        /// </summary>
        void NewRound()
        {
            isDebugging = false;
            // The level's Y runs downwards, so gravity is positive.
            world = new World(new Vector2(0, 20f));
            player = new Player(world, new Vector2(0, 4.6f));
            player.LoadContent(Content);
            level = new Level(1, player, world);
            level.LoadContent(Content, GraphicsDevice);
        }

        /// <summary>
        /// Turns the keys held into the player's and the level's actions
        /// </summary>
        public void HandleInput(KeyboardState keyboard)
        {
            if (keyboard.IsKeyDown(Keys.Escape))
                Exit();
            if (keyboard.IsKeyDown(Keys.Enter))
                level.IsStarted = true;
            if (keyboard.IsKeyDown(Keys.Left))
                player.Run(-1);
            else if (keyboard.IsKeyDown(Keys.Right))
                player.Run(1);
            else
                player.StopRun();
            if (keyboard.IsKeyDown(Keys.Space) || keyboard.IsKeyDown(Keys.Up))
                player.Jump();
            if (keyboard.IsKeyDown(Keys.F1) && previousKeyboard.IsKeyUp(Keys.F1))
            {
                // Level keeps its own flag private, so the game follows it to know when W/A/S/D
                // move the camera.
                isDebugging = !isDebugging;
                level.ActivateDeactivateDebugging();
            }
            if (isDebugging)
            {
                if (keyboard.IsKeyDown(Keys.W))
                    level.TranslateCamera(0, -DebugCameraSpeed);
                if (keyboard.IsKeyDown(Keys.S))
                    level.TranslateCamera(0, DebugCameraSpeed);
                if (keyboard.IsKeyDown(Keys.A))
                    level.TranslateCamera(-DebugCameraSpeed, 0);
                if (keyboard.IsKeyDown(Keys.D))
                    level.TranslateCamera(DebugCameraSpeed, 0);
            }
            previousKeyboard = keyboard;
        }

        protected override void Update(GameTime gameTime)
        {
            HandleInput(Keyboard.GetState());
            level.Update(gameTime);
            if (player.Lifes <= 0)
                NewRound();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            level.Draw(spriteBatch);
            base.Draw(gameTime);
        }
    }
}
