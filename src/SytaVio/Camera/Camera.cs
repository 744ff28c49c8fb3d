using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace SytaVio.Camera
{
    /// <summary>
    /// Stores the camera data to be used for drawing
    /// </summary>
    abstract class Camera : ICamera
    {
        /// <summary>
        /// Pixels per physics meter used by every conversion below, e.g. 1280 px / 64 = 20 m and 2
        /// m * 64 = 128 px.
        /// </summary>
        public static float MeterInPx = 64f;
        protected int screenWidth;
        protected int screenHeight;
        protected float zoom;
        protected float minZoom;
        protected float maxZoom;
        protected Matrix view;

        /// <summary>
        /// Instantiates a camera
        /// </summary>
        /// <param name="screenWidth">Initial Screen width</param>
        /// <param name="screenHeight">Initial Screen height</param>
        /// <param name="minZoom">Min Zoom limit</param>
        /// <param name="maxZoom">Max Zoom limit</param>
        /// <param name="zoom">Instance zoom</param>
        public Camera(int screenWidth, int screenHeight,float minZoom, float maxZoom, float zoom)
        {
            // Zero is accepted; only negative sizes are rejected.
            if (screenWidth < 0 || screenHeight < 0)
                throw new ArgumentException("Screen width and height should be positive.");

            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;
            this.minZoom = minZoom;
            this.maxZoom = maxZoom;
            this.zoom = zoom;

            // The base class never rebuilds the view; it stays identity unless a derived camera
            // replaces it.
            view = Matrix.Identity;
        }
        #region Attributes

        /// <summary>
        /// Gets the screen center vector
        /// </summary>
        public Vector2 ScreenCenter
        {
            // Half the screen size, e.g. 1280x720 gives (640, 360).
            get { return new Vector2(screenWidth, screenHeight) / 2; }
        }

        /// <summary>
        /// Gets/Sets the instance zoom
        /// </summary>
        public float Zoom
        {
            // Not clamped here; an out-of-range value holds until the next Update clamps it.
            get { return zoom; }
            set { zoom = value; }
        }

        /// <summary>
        /// Gets/Sets the instance min zoom
        /// </summary>
        public float MinZoom
        {
            get { return minZoom; }
            set { minZoom = value; }
        }

        /// <summary>
        /// Gets the camera screen width
        /// </summary>
        public float ScreenWidth
        {
            get { return screenWidth; }
        }


        /// <summary>
        /// Gets the camera screen height
        /// </summary>
        public float ScreenHeight
        {
            get { return screenHeight; }
        }

        /// <summary>
        /// Gets/Sets the instance max zoom
        /// </summary>
        public float MaxZoom
        {
            get { return maxZoom; }
            set { maxZoom = value; }
        }

        /// <summary>
        /// Gets the actual vision
        /// </summary>
        public Matrix View
        {
            get { return view; }
        }
        #endregion

        #region Behavior
        /// <summary>
        /// Updates the camera for drawing
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            // Clamping happens once per frame, so zoom and its limits may be set in any order
            // between updates.
            zoom = MathHelper.Clamp(zoom, minZoom, maxZoom);
        }

        /// <summary>
        /// Reset the default zoom value
        /// </summary>
        public virtual void ResetZoom()
        {
            // Resets to 1 without clamping; if 1 lies outside the limits the next Update moves it
            // back in range.
            zoom = 1;
        }
        
        /// <summary>
        /// Reset the rotation to 0.0f
        /// </summary>
        public abstract void ResetRotation();
        #endregion

        /// <summary>
        /// Convert a vector from world to camera scale.
        /// </summary>
        /// <param name="value"> World vector</param>
        /// <returns> Camera vector</returns>
        public static Vector2 WorldToCamera(Vector2 value)
        {
            // Multiplying by MeterInPx turns meters into pixels, e.g. (2, 3) becomes (128, 192).
            return value * MeterInPx;
        }

        /// <summary>
        /// Convert a float from world meters to camera pixels
        /// </summary>
        /// <param name="value"> World value</param>
        /// <returns> Pixel value</returns>
        public static float WorldToCamera(float value)
        {
            return value * MeterInPx;
        }

        /// <summary>
        /// Convert a integer from world meters to camera pixels
        /// </summary>
        /// <param name="value"> World value</param>
        /// <returns> Pixel value</returns>
        public static float WorldToCamera(int value)
        {
            return value * MeterInPx;
        }

        /// <summary>
        /// Convert a vector from camera to world
        /// </summary>
        /// <param name="value"> Pixel vector</param>
        /// <returns> World vector</returns>
        public static Vector2 CameraToWorld(Vector2 value)
        {
            // Dividing by MeterInPx turns pixels into meters, e.g. (640, 360) becomes (10, 5.625).
            return value / MeterInPx;
        }

        /// <summary>
        /// Convert a float from camera pixel to world meters
        /// </summary>
        /// <param name="value"> Pixel value</param>
        /// <returns> World value</returns>
        public static float CameraToWorld(float value)
        {
            return value / MeterInPx;
        }

        /// <summary>
        /// Convert a integer from camera pixel to world meters
        /// </summary>
        /// <param name="value"> Pixel value</param>
        /// <returns> World value</returns>
        public static float CameraToWorld(int value)
        {
            // The float divisor makes this a float division, so 100 px gives 1.5625 m rather than
            // an integer 1.
            return value / MeterInPx;
        }
    }
}
