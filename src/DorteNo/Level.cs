/*
 * Runs one scrolling level with a Farseer physics world, using two cameras: debugCamera works in
 * meters and moves right by a fixed step each Update, and camera is its pixel copy used for
 * drawing. Call the constructor, then LoadContent, then Update and Draw each frame. Update first
 * checks whether the player fell or was eaten. Otherwise it advances the view, spawns items on a
 * timer, clamps the player inside the view and moves map objects that scrolled off back ahead. It
 * always finishes by stepping the physics world. Broadphase collisions between a Player and a
 * GameObject are passed on to the player.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.DebugViews;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SytaVio.Camera;

namespace DorteNo
{
    class Level
    {
        /// <summary>
        /// Meters moved per Update call, not per second; at 64 px per meter that is 6.4 px per
        /// frame. The parallax layer speeds are fractions of it.
        /// </summary>
        const float CameraSpeed = 0.1f;
        Random random;
        World world;
        DebugViewXNA debugView;
        Camera2D camera;
        ContentManager content;

        /// <summary>
        /// View of the meter camera; the debug overlay renders with it.
        /// </summary>
        Matrix logicView;
        /// <summary>
        /// View of the pixel camera; world sprites are drawn with it.
        /// </summary>
        Matrix graphicView;

        bool isDebugging;

        SpriteFont testFont;
        SpriteFont hudFont;

        //PLAYER
        Player player;
        bool playerIsOutScreen;

        //WALRUS
        Walrus walrus;

        //OBJECTS
        List<MapObject> mapObjects;
        /// <summary>
        /// Distance in meters (13300 / 64 ≈ 207.8) that each recycled map object's repeat position
        /// advances by, so the layout repeats at that period.
        /// </summary>
        float initialRepeatPos;
        /// <summary>
        /// Level index, passed to the parallax layers when they pick their backgrounds.
        /// </summary>
        int number;

        //ITEMS
        List<Item> items;
        Camera2D debugCamera;
        /// <summary>
        /// Latch: time.Seconds stays the same for many frames, so this makes the bonus wave spawn
        /// only once per matching second.
        /// </summary>
        bool isCreatingBonuses;
        /// <summary>
        /// Same once-per-second latch for the life item.
        /// </summary>
        bool isCreatingLife;
        Texture2D background;
        Texture2D life;
        Texture2D bonus;
        /// <summary>
        /// Play time. It grows only while IsStarted and only in frames where the player is neither
        /// dead nor eaten. The HUD shows it.
        /// </summary>
        TimeSpan time;
        protected List<Layer> tiledLayers;
        #region Attributes
        public bool PlayerisOutScreen
        {
            get { return playerIsOutScreen; }
        }

        public bool IsStarted { get; set; }

        public TimeSpan Time
        {
            get { return time; }
        }
        #endregion

        /// <summary>
        /// Builds both cameras, the walrus, the debug view and the empty object lists. It also
        /// subscribes to broadphase collisions. Nothing is placed in the world until LoadContent.
        /// </summary>
        public Level(int number, Player player, World world)
        {
            this.number = number;
            this.player = player;
            this.world = world;
            mapObjects = new List<MapObject>();
            items = new List<Item>();
            camera = new Camera2D(Vector2.Zero, 0, float.MaxValue, 0, 0, Config.ScreenWidth, Config.ScreenHeight, 0, 2);
            graphicView = Matrix.Identity;
            // The meter camera copies the pixel camera's limits divided by 64. For example, the
            // width becomes 1280 / 64 = 20 and the height (int)(720 / 64) = 11.
            debugCamera = new Camera2D(
                Camera.CameraToWorld(camera.Position),
                Camera.CameraToWorld(camera.MinXPosition),
                Camera.CameraToWorld(camera.MaxXPosition),
                Camera.CameraToWorld(camera.MinYPosition),
                Camera.CameraToWorld(camera.MaxYPosition),
                (int)Camera.CameraToWorld(camera.ScreenWidth),
                (int)Camera.CameraToWorld(camera.ScreenHeight),
                0, 2);
            time = TimeSpan.Zero;
            // The starting walrus position is half a view size up-left of the camera position.
            // Update replaces it each frame.
            walrus = new Walrus(world, debugCamera.Position -
                      new Vector2(debugCamera.ScreenWidth / 2, debugCamera.ScreenHeight / 2));
            tiledLayers = new List<Layer>();

            debugView = new DebugViewXNA(world);
            logicView = Matrix.Identity;

            random = new Random();

            world.ContactManager.OnBroadphaseCollision += OnCollision;
        }

        /// <summary>
        /// Stores content so Update can load items it spawns later. CreateMapObjects and
        /// CreateParallax must run before the loops so their objects get content loaded.
        /// </summary>
        public void LoadContent(ContentManager content, GraphicsDevice graphicsDevice)
        {
            //Debug
            this.content = content;
            debugView.LoadContent(graphicsDevice, content);
            CreateMapObjects();
            CreateParallax();
            walrus.LoadContent(content);
            foreach (Layer l in tiledLayers)
                l.LoadContent(content);
            foreach (MapObject mapObject in mapObjects)
                mapObject.LoadContent(content);
            foreach (Item item in items)
                item.LoadContent(content);
            testFont = content.Load<SpriteFont>("font");
            hudFont = content.Load<SpriteFont>("hudfont");
            bonus = content.Load<Texture2D>("HUD/bonus");
            life = content.Load<Texture2D>("HUD/caramelo");
            background = content.Load<Texture2D>("Levels/background");
        }

        /// <summary>
        /// The three branches are exclusive: fell, eaten, or normal play. The views, debug view and
        /// physics step after them run in every branch.
        /// </summary>
        public void Update(GameTime gameTime)
        {

            // Finished items are collected here and removed after the loop, because removing from
            // items while enumerating it would throw.
            List<Item> removeItems = new List<Item>();
            if (IsStarted)
                walrus.Update(gameTime);

            UpdateParallax(gameTime);
            // Position is the view centre and Y grows downward, so this triggers once the player
            // reaches the bottom edge of the view.
            if (player.Position.Y >= debugCamera.Position.Y + debugCamera.ScreenHeight / 2)
            {
                player.Die();
            }
            else if (player.WasEaten)
            {
                // While eaten, the body's motion is cleared and the player is pinned near the
                // walrus's mouth each frame. The first frame switches the walrus to Eat. Later
                // frames wait for that animation to end, then kill the player.
                player.Box.Body.ResetDynamics();
                player.Box.Body.ResetMassData();
                player.Position = new Vector2(walrus.Position.X + walrus.Width / 1.7f, walrus.Position.Y + walrus.Height / 3);
                if (walrus.CurrentState == Walrus.State.Eat)
                {
                    if (walrus.CurrentAnimation.IsEnded)
                        player.Die();
                }
                else
                    walrus.CurrentState = Walrus.State.Eat;
            }
            else
            {
                if (IsStarted)
                {
                    
                    debugCamera.Translate(CameraSpeed, 0);
                    // Seconds is the 0–59 component, not total seconds. Bonuses spawn at :03, :06
                    // … :57 of each minute, but never at :00. The life item spawns only at :45.
                    if (time.Seconds != 0)
                    {
                        if (time.Seconds % 3 == 0)
                        {
                            if (!isCreatingBonuses)
                            {
                                CreateItems();
                                isCreatingBonuses = true;
                            }
                        }
                        else 
                            isCreatingBonuses = false;

                        if (time.Seconds % 45 == 0)
                        {
                            if (!isCreatingLife)
                            {
                                // Spawns 1000 px = 15.625 m ahead of the view centre, off screen
                                // to the right.
                                Life lifeItem = new Life(world, debugCamera.Position + Vector2.UnitX * Camera.CameraToWorld(1000));
                                lifeItem.LoadContent(content);
                                items.Add(lifeItem);
                                isCreatingLife = true;
                            }
                        }
                        else
                            isCreatingLife = false;
                    }
                }

                // The pixel camera is rebuilt from the meter camera each frame (× 64). Both
                // cameras stay in sync only through this line.
                camera.Position = Camera.WorldToCamera(debugCamera.Position);
                // Keeps the walrus near the bottom-left corner of the view, inset by a fraction of
                // its size.
                walrus.Position = debugCamera.Position
                                  + new Vector2(-debugCamera.ScreenWidth / 2 + walrus.Width/1.5f, debugCamera.ScreenHeight / 2 - walrus.Height/1.5f);
                player.Update(gameTime);
                
                // Reset every frame and set by any clamp below. The bottom edge is not clamped
                // because crossing it kills the player.
                playerIsOutScreen = false;
                //Stop player if get out out of screen bounds
                if (player.Position.X + player.Width / 2 >= debugCamera.Position.X + debugCamera.ScreenWidth / 2)
                {
                    playerIsOutScreen = true;
                    player.Position = new Vector2(debugCamera.Position.X + debugCamera.ScreenWidth / 2 - player.Width / 2, player.Position.Y);
                    player.StopRun();
                }
                // Left edge, handled the same way as the right edge.
                if (player.Position.X - player.Width / 2 <= debugCamera.Position.X - debugCamera.ScreenWidth / 2)
                {
                    playerIsOutScreen = true;
                    player.Position = new Vector2(debugCamera.Position.X - debugCamera.ScreenWidth / 2 + player.Width / 2, player.Position.Y);
                    player.StopRun();
                }
                // Top edge: the player is pushed down and its jump is stopped.
                if (player.Position.Y - player.Height / 2 <= debugCamera.Position.Y - debugCamera.ScreenHeight / 2)
                {
                    playerIsOutScreen = true;
                    player.Position = new Vector2(player.Position.X, debugCamera.Position.Y - debugCamera.ScreenHeight / 2 + player.Height / 2);
                    player.StopJump();
                }

                // Recycles passed map objects and flags passed items before the updates. The loop
                // below drops items whose Exists is false.
                CleanObjects();
                foreach (MapObject m in mapObjects)
                    m.Update(gameTime);
                foreach (Item i in items)
                {
                    i.Update(gameTime);
                    if (!i.Exists)
                        removeItems.Add(i);
                }
                foreach (var i in removeItems)
                {
                    // The body is removed from the physics world as well as the list, so it stops
                    // taking part in collisions.
                    world.RemoveBody(i.Box.Body);
                    items.Remove(i);
                }
                removeItems.Clear();
                if (IsStarted)
                    time += gameTime.ElapsedGameTime;
            }
            logicView = debugCamera.View;
            debugCamera.Update(gameTime);
            graphicView = camera.View;
            camera.Update(gameTime);
            debugView.Update(gameTime);
            // Farseer takes seconds; milliseconds × 0.001 gives the frame's elapsed seconds.
            world.Step((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);
        }

        /// <summary>
        /// Spawns 20 bonuses at random pixel points between 1024 and 2048 px right of the pixel
        /// camera's X, with Y in 0–599; upper bounds of Next are exclusive. For example, with the
        /// camera at X = 3200, X is picked from 4224–6271 and then converted to meters.
        /// </summary>
        public void CreateItems()
        {
            for (int i = 0; i < 20; i++)
            {
                int positionX = random.Next((int)camera.Position.X + 1024, (int)camera.Position.X + 2048);
                int positionY = random.Next(0, 600);
                Bonus bonusItem = new Bonus(world, Camera.CameraToWorld(new Vector2(positionX , positionY)));
                bonusItem.LoadContent(content);
                items.Add(bonusItem);
            }
        }

        /// <summary>
        /// The layout is written in pixels and converted to meters. Floors start every 1100 px at y
        /// = 360 (5.625 m): at 0–3300, 6000–8200 and 10000–12200. Between them are two runs of six
        /// platforms each. Every object gets initialRepeatPos as its repeat step.
        /// </summary>
        public void CreateMapObjects()
        {
            initialRepeatPos = Camera.CameraToWorld(13300);
            for (int i = 0; i < 4; i++)
                mapObjects.Add(new Floor(world,
                                               new Vector2(i * Camera.CameraToWorld(1100),
                                                           Camera.CameraToWorld(Config.ScreenHeight / 2)), initialRepeatPos));


            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(4100, Config.ScreenHeight / 2 - 50)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(4300, Config.ScreenHeight / 2 - 100)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(4500, Config.ScreenHeight / 2 - 200)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(4700, Config.ScreenHeight / 2 - 200)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(4900, Config.ScreenHeight / 2 - 100)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(5100, Config.ScreenHeight / 2 - 50)), initialRepeatPos));


            Vector2 init = new Vector2(Camera.CameraToWorld(6000), Camera.CameraToWorld(Config.ScreenHeight / 2));
            for (int i = 0; i < 3; i++)
                mapObjects.Add(new Floor(world, init + Vector2.UnitX * i * Camera.CameraToWorld(1100), initialRepeatPos));

            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(9000, Config.ScreenHeight / 2 - 50)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(9200, Config.ScreenHeight / 2 - 150)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(9400, Config.ScreenHeight / 2 - 50)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(9600, Config.ScreenHeight / 2 - 50)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(9800, Config.ScreenHeight / 2 - 150)), initialRepeatPos));
            mapObjects.Add(new Platform(world, Camera.CameraToWorld(new Vector2(10000, Config.ScreenHeight / 2 - 50)), initialRepeatPos));

            init = new Vector2(Camera.CameraToWorld(10000), Camera.CameraToWorld(Config.ScreenHeight / 2));
            for (int i = 0; i < 3; i++)
                mapObjects.Add(new Floor(world, init + Vector2.UnitX * i * Camera.CameraToWorld(1100), initialRepeatPos));
        }

        /// <summary>
        /// A map object more than one full view width behind the view centre is moved forward. For
        /// example, with the camera at 30 m, any object below 10 m jumps to its RepeatPosition,
        /// which then advances by about 207.8 m. Items past the same line are flagged for removal
        /// instead.
        /// </summary>
        public void CleanObjects()
        {
            foreach (MapObject mo in mapObjects)
            {
                if (mo.Position.X < debugCamera.Position.X - debugCamera.ScreenWidth)
                {
                    mo.Position = new Vector2(mo.RepeatPosition, mo.Position.Y);
                    mo.RepeatPosition += initialRepeatPos;
                }
            }
            foreach (Item item in items)
            {
                if (item.Position.X < debugCamera.Position.X - debugCamera.ScreenWidth)
                    item.Remove();
            }
        }

        /// <summary>
        /// Builds four layers scrolling at 1/4, 1/3, 1/2 and full CameraSpeed. They are added
        /// front-first, so index 0 is front and index 3 is back; DrawParallax depends on these
        /// indices.
        /// </summary>
        public void CreateParallax()
        {
            Vector2 camSpeed = new Vector2(CameraSpeed, 0);
            Vector2 initialPos = new Vector2(-500, 310);

            Layer backLayer = new Layer(camSpeed / 4, initialPos, 0.4f);
            backLayer.AddBackground("backLayer", number, 50, 1, 0.0f);

            Layer middleLayer1 = new Layer(camSpeed / 3, initialPos + Vector2.UnitY * 100, 0.3f);
            middleLayer1.AddBackground("middleLayer1", number, 50, 1, 0.0f);

            Layer middleLayer2 = new Layer(camSpeed / 2, initialPos - Vector2.UnitY * 150, 0.2f);
            middleLayer2.AddBackground("middleLayer2", number, 50, 1, 0.0f);
            Layer frontLayer = new Layer(camSpeed, initialPos - Vector2.UnitY*100, 0.1f);
            frontLayer.AddBackground("frontLayer", number, 50, 1, 0.0f);

            tiledLayers.Add(frontLayer);
            tiledLayers.Add(middleLayer1);
            tiledLayers.Add(middleLayer2);
            tiledLayers.Add(backLayer);
        }


        /// <summary>
        /// Draw order sets what overlaps what: the tinted background, then parallax, then world
        /// sprites through graphicView, then the screen-space HUD, then the optional debug overlay.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // White background tinted and scaled to half alpha.
            spriteBatch.Draw(background, Vector2.Zero, new Color(88, 153, 217) * 0.5f);
            spriteBatch.End();
            DrawParallax(spriteBatch);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null,
                              null, null, null, graphicView);
            foreach (MapObject m in mapObjects)
                m.Draw(spriteBatch);
            foreach (Item i in items)
                i.Draw(spriteBatch);
            player.Draw(spriteBatch);
            walrus.Draw(spriteBatch);
            spriteBatch.End();
            DrawHUD(spriteBatch);
            if (isDebugging)
            {
                // Orthographic projection in meters (20 × 11.25) with Y pointing down, matching
                // logicView so the physics shapes line up with the sprites.
                Matrix proj =
                    Matrix.CreateOrthographicOffCenter(0, Camera.CameraToWorld(Config.ScreenWidth),
                                                       Camera.CameraToWorld(Config.ScreenHeight), 0f,
                                                       0f, 1f);
                debugView.RenderDebugData(ref proj, ref logicView);
                spriteBatch.Begin();
                spriteBatch.DrawString(testFont, string.Format("Camera: ({0},{1})", debugCamera.Position.X,
                                                               debugCamera.Position.Y),
                                       new Vector2(10, 10), Color.Black, 0, Vector2.Zero, 2, SpriteEffects.None, 1);
                spriteBatch.DrawString(testFont, string.Format("Player: ({0},{1}) ", player.Position.X,
                                                               player.Position.Y),
                                       new Vector2(10, 50), Color.Black, 0, Vector2.Zero, 2, SpriteEffects.None, 1);
                spriteBatch.DrawString(testFont, string.Format("Lifes: {0} ", player.Lifes), new Vector2(10, 100),
                                       Color.Black, 0, Vector2.Zero, 2, SpriteEffects.None, 1);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Each layer is given the negated absolute pixel camera X. Once the camera passes a
        /// layer's right edge, that layer's position jumps to the camera X so it keeps covering the
        /// view.
        /// </summary>
        public void UpdateParallax(GameTime gameTime)
        {
            foreach (Layer layer in tiledLayers)
            {
                layer.Update(new Vector2(-Math.Abs(camera.Position.X), camera.Position.Y));
                if (camera.Position.X > layer.Position.X + layer.Width)
                    layer.Position = new Vector2(camera.Position.X, layer.Position.Y);

            }
        }

        /// <summary>
        /// Draws back (3), middle1 (1) and middle2 (2) first, then the front layer in its own
        /// batch. PointWrap lets the layer textures tile.
        /// </summary>
        public void DrawParallax(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointWrap, null, null);
            tiledLayers[3].Draw(spriteBatch, camera);
            tiledLayers[1].Draw(spriteBatch, camera);
            tiledLayers[2].Draw(spriteBatch, camera);
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointWrap, null, null);
            tiledLayers[0].Draw(spriteBatch, camera);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws in screen space. The score is zero-padded to 10 digits, and the life and bonus
        /// rows follow at 55 px steps below it. The time is shown as MM:SS, centred on the screen
        /// by using half its measured width as the origin.
        /// </summary>
        public void DrawHUD(SpriteBatch spriteBatch)
        {
            Vector2 scorePos = new Vector2(50, 20);
            Vector2 lifePos = scorePos + Vector2.UnitY * 55f;
            Vector2 bonusPos = lifePos + Vector2.UnitY * 55f;
            string time = "";
            spriteBatch.Begin();
            spriteBatch.DrawString(hudFont, player.Score.ToString("0000000000"), scorePos, Color.White);
            spriteBatch.Draw(life, lifePos, Color.White);
            // The count is placed just right of the icon and raised by a quarter of the icon's
            // height.
            spriteBatch.DrawString(hudFont," x " + player.Lifes, lifePos + new Vector2(life.Width, -life.Height/4), Color.White);
            spriteBatch.Draw(bonus, bonusPos, Color.White);
            spriteBatch.DrawString(hudFont, " x " + player.Bonus, bonusPos + new Vector2(bonus.Width, -bonus.Height / 4), Color.White);
            time = this.time.Minutes.ToString("00") +":"+ this.time.Seconds.ToString("00");
            spriteBatch.DrawString(hudFont, time, new Vector2(Config.ScreenWidth/2, scorePos.Y), Color.White, 0, new Vector2(hudFont.MeasureString(time).X / 2, 0), 1, SpriteEffects.None, 1);
            spriteBatch.End();
        }

        /// <summary>
        /// Activate or deactivate debugging mode
        /// </summary>
        public void ActivateDeactivateDebugging()
        {
            // Draw reads this flag to show the physics shapes and the camera/player text overlay.
            isDebugging = !isDebugging;
        }

        /// <summary>
        /// Translate camera
        /// </summary>
        /// <param name="x">Float value.</param>
        /// <param name="y">Float value.</param>
        public void TranslateCamera(float x, float y)
        {
            // Moves the meter camera. The pixel camera follows in the next Update that reaches the
            // normal-play branch.
            debugCamera.Translate(x, y);
        }

        /// <summary>
        /// Handle all collision between player and map objects
        /// </summary>
        /// <param name="fixture1">Player fixture proxy</param>
        /// <param name="fixture2">Object fixture proxy</param>
        public void OnCollision(ref FixtureProxy fixture1, ref FixtureProxy fixture2)
        {
            // Pairs where either fixture has no UserData are ignored. Only an exact Player matched
            // with a GameObject subclass, in either order, is passed to the player along with the
            // world.
            if (fixture1.Fixture.UserData != null && fixture2.Fixture.UserData != null)
            {
                if (fixture1.Fixture.UserData.GetType() == typeof(Player) &&
                    fixture2.Fixture.UserData.GetType().IsSubclassOf(typeof(GameObject)))
                {
                    var player = fixture1.Fixture.UserData as Player;
                    var gameObject = fixture2.Fixture.UserData as GameObject;
                    player.OnCollision(world, gameObject);
                }
                else if (fixture1.Fixture.UserData.GetType().IsSubclassOf(typeof(GameObject)) &&
                    fixture2.Fixture.UserData.GetType() == typeof(Player))
                {
                    var player = fixture2.Fixture.UserData as Player;
                    var gameObject = fixture1.Fixture.UserData as GameObject;
                    player.OnCollision(world, gameObject);
                }
            }
        }
    }
}
