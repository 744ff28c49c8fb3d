using Microsoft.Xna.Framework;

namespace SytaVio.Camera
{
    /// <summary>
    /// A camera that looks at a point of a plane, kept inside position limits
    /// </summary>
    class Camera2D : Camera
    {
        Vector2 position;
        float minXPosition;
        float maxXPosition;
        float minYPosition;
        float maxYPosition;
        float rotation;

        /// <summary>
        /// Instantiates a 2D camera with zoom 1
        /// </summary>
        /// <param name="position">Point at the centre of the view</param>
        public Camera2D(Vector2 position, float minXPosition, float maxXPosition, float minYPosition,
                        float maxYPosition, int screenWidth, int screenHeight, float minZoom, float maxZoom)
            : base(screenWidth, screenHeight, minZoom, maxZoom, 1)
        {
            this.position = position;
            this.minXPosition = minXPosition;
            this.maxXPosition = maxXPosition;
            this.minYPosition = minYPosition;
            this.maxYPosition = maxYPosition;
        }
        #region Attributes

        /// <summary>
        /// Gets/Sets the point at the centre of the view
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Gets the least X position
        /// </summary>
        public float MinXPosition
        {
            get { return minXPosition; }
        }

        /// <summary>
        /// Gets the greatest X position
        /// </summary>
        public float MaxXPosition
        {
            get { return maxXPosition; }
        }

        /// <summary>
        /// Gets the least Y position
        /// </summary>
        public float MinYPosition
        {
            get { return minYPosition; }
        }

        /// <summary>
        /// Gets the greatest Y position
        /// </summary>
        public float MaxYPosition
        {
            get { return maxYPosition; }
        }
        #endregion

        #region Behavior
        /// <summary>
        /// Moves the camera
        /// </summary>
        public void Translate(float x, float y)
        {
            position += new Vector2(x, y);
        }

        /// <summary>
        /// Keeps position and zoom in their limits and rebuilds the view around the position
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            position = Vector2.Clamp(position, new Vector2(minXPosition, minYPosition),
                                     new Vector2(maxXPosition, maxYPosition));
            view = Matrix.CreateTranslation(-position.X, -position.Y, 0) *
                   Matrix.CreateRotationZ(rotation) *
                   Matrix.CreateScale(zoom, zoom, 1) *
                   Matrix.CreateTranslation(ScreenCenter.X, ScreenCenter.Y, 0);
        }

        /// <summary>
        /// Reset the rotation to 0.0f
        /// </summary>
        public override void ResetRotation()
        {
            rotation = 0;
        }
        #endregion
    }
}
