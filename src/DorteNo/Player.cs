using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using SytaVio.Camera;

namespace DorteNo
{
    /// <summary>
    /// The runner.
    /// </summary>
    class Player : GameObject
    {
        /// <summary>
        /// Meters a second; above the camera's 6, so he can get ahead.
        /// </summary>
        const float RunSpeed = 9f;
        /// <summary>
        /// Meters a second upwards; with gravity 20 it reaches the highest platforms and clears
        /// the gaps.
        /// </summary>
        const float JumpSpeed = 14f;
        int lifes = 3;
        int score;
        int bonus;
        bool wasEaten;
        bool isOnGround;
        float startHeight;

        public Player(World world, Vector2 position)
            : base(world, position, 0.75f, 1f, BodyType.Dynamic, false, "Sprites/Player")
        {
            this.startHeight = position.Y;
        }
        #region Attributes
        /// <summary>
        /// Gets the lives left
        /// </summary>
        public int Lifes
        {
            get { return lifes; }
        }

        /// <summary>
        /// Gets the score
        /// </summary>
        public int Score
        {
            get { return score; }
        }

        /// <summary>
        /// Gets the bonuses picked up
        /// </summary>
        public int Bonus
        {
            get { return bonus; }
        }

        /// <summary>
        /// Gets whether the walrus has caught him
        /// </summary>
        public bool WasEaten
        {
            get { return wasEaten; }
        }
        #endregion

        /// <summary>
        /// Runs left (-1) or right (1)
        /// </summary>
        public void Run(float direction)
        {
            box.Body.LinearVelocity = new Vector2(direction * RunSpeed, box.Body.LinearVelocity.Y);
        }

        public void StopRun()
        {
            box.Body.LinearVelocity = new Vector2(0, box.Body.LinearVelocity.Y);
        }

        /// <summary>
        /// Jumps, only while standing on a floor or platform
        /// </summary>
        public void Jump()
        {
            if (isOnGround)
                box.Body.ApplyLinearImpulse(new Vector2(0, -JumpSpeed * box.Body.Mass));
            isOnGround = false;
        }

        public void StopJump()
        {
            if (box.Body.LinearVelocity.Y < 0)
                box.Body.LinearVelocity = new Vector2(box.Body.LinearVelocity.X, 0);
        }

        /// <summary>
        /// Forgets the ground; the next physics step tells again whether he stands on it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            isOnGround = false;
        }

        /// <summary>
        /// Loses a life and comes back half a screen ahead, at his starting height
        /// </summary>
        public void Die()
        {
            lifes--;
            wasEaten = false;
            box.Body.ResetDynamics();
            Position = new Vector2(Position.X + Camera.CameraToWorld(Config.ScreenWidth / 2), startHeight);
        }

        public void OnCollision(World world, GameObject gameObject)
        {
            Item item = gameObject as Item;
            if (item != null && item.Exists)
            {
                item.Remove();
                if (item is Life)
                    lifes++;
                else
                {
                    bonus++;
                    score += 100;
                }
            }
            else if (gameObject is Walrus)
                wasEaten = true;
            // Only standing on top counts, not touching a side or the underside.
            else if (gameObject is MapObject &&
                     Position.Y + Height / 2 <= gameObject.Position.Y - gameObject.Height / 2 + 0.1f)
                isOnGround = true;
        }
    }
}
