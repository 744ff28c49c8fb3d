using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DorteNo
{
    /// <summary>
    /// Chases the player from the left edge and eats him on touch.
    /// </summary>
    class Walrus : GameObject
    {
        public enum State
        {
            Run,
            Eat
        }

        State currentState;
        Animation runAnimation;
        Animation eatAnimation;

        /// <summary>
        /// A sensor, so the player touching him is reported but never pushed.
        /// </summary>
        public Walrus(World world, Vector2 position)
            : base(world, position, 3f, 2.75f, BodyType.Static, true, null)
        {
        }
        #region Attributes
        /// <summary>
        /// Gets/Sets the state; a new state starts its animation from the first frame
        /// </summary>
        public State CurrentState
        {
            get { return currentState; }
            set
            {
                if (value != currentState)
                {
                    currentState = value;
                    CurrentAnimation.Reset();
                }
            }
        }

        /// <summary>
        /// Gets the animation of the current state
        /// </summary>
        public Animation CurrentAnimation
        {
            get { return currentState == State.Eat ? eatAnimation : runAnimation; }
        }
        #endregion

        public override void LoadContent(ContentManager content)
        {
            runAnimation = new Animation(content.Load<Texture2D>("Sprites/WalrusRun"), 4, 0.15f, true);
            eatAnimation = new Animation(content.Load<Texture2D>("Sprites/WalrusEat"), 4, 0.15f, false);
        }

        /// <summary>
        /// Goes back to running once a meal has ended, then plays the current animation
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (currentState == State.Eat && eatAnimation.IsEnded)
                CurrentState = State.Run;
            CurrentAnimation.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            CurrentAnimation.Draw(spriteBatch, DrawRectangle);
        }
    }
}
