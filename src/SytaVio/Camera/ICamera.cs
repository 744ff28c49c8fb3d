using Microsoft.Xna.Framework;

namespace SytaVio.Camera
{
    /// <summary>
    /// What every camera offers for drawing
    /// </summary>
    interface ICamera
    {
        /// <summary>
        /// Gets the screen center vector
        /// </summary>
        Vector2 ScreenCenter { get; }

        /// <summary>
        /// Gets/Sets the instance zoom
        /// </summary>
        float Zoom { get; set; }

        /// <summary>
        /// Gets/Sets the instance min zoom
        /// </summary>
        float MinZoom { get; set; }

        /// <summary>
        /// Gets/Sets the instance max zoom
        /// </summary>
        float MaxZoom { get; set; }

        /// <summary>
        /// Gets the camera screen width
        /// </summary>
        float ScreenWidth { get; }

        /// <summary>
        /// Gets the camera screen height
        /// </summary>
        float ScreenHeight { get; }

        /// <summary>
        /// Gets the actual vision
        /// </summary>
        Matrix View { get; }

        /// <summary>
        /// Updates the camera for drawing
        /// </summary>
        void Update(GameTime gameTime);

        /// <summary>
        /// Reset the default zoom value
        /// </summary>
        void ResetZoom();

        /// <summary>
        /// Reset the rotation to 0.0f
        /// </summary>
        void ResetRotation();
    }
}
