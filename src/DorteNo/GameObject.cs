using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SytaVio.Camera;

namespace DorteNo
{
    /// <summary>
    /// Anything with a body in the level.
    /// </summary>
    abstract class GameObject
    {
        protected Box box;
        protected Texture2D texture;
        float width;
        float height;
        string textureName;

        /// <summary>
        /// Creates the object's body, centred on position; sizes are in meters.
        /// </summary>
        public GameObject(World world, Vector2 position, float width, float height, BodyType bodyType,
                          bool isSensor, string textureName)
        {
            this.width = width;
            this.height = height;
            this.textureName = textureName;
            box = new Box(world, this, position, width, height, bodyType, isSensor);
        }
        #region Attributes
        /// <summary>
        /// Gets the physics rectangle
        /// </summary>
        public Box Box
        {
            get { return box; }
        }

        /// <summary>
        /// Gets/Sets the centre of the body in meters
        /// </summary>
        public Vector2 Position
        {
            get { return box.Body.Position; }
            set { box.Body.Position = value; }
        }

        /// <summary>
        /// Gets the width in meters
        /// </summary>
        public float Width
        {
            get { return width; }
        }

        /// <summary>
        /// Gets the height in meters
        /// </summary>
        public float Height
        {
            get { return height; }
        }

        /// <summary>
        /// Gets where the object is drawn, in the pixel camera's space
        /// </summary>
        protected Rectangle DrawRectangle
        {
            get
            {
                Vector2 topLeft = Camera.WorldToCamera(Position - new Vector2(width, height) / 2);
                return new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)Camera.WorldToCamera(width),
                                     (int)Camera.WorldToCamera(height));
            }
        }
        #endregion

        public virtual void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(textureName);
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, DrawRectangle, Color.White);
        }
    }
}
