using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SytaVio.Camera;

namespace DorteNo
{
    /// <summary>
    /// A parallax band: a background repeated side by side, scrolling at its own speed.
    /// </summary>
    class Layer
    {
        Vector2 speed;
        Vector2 position;
        float layerDepth;
        string textureName;
        Texture2D texture;
        int count;
        float scale;
        float rotation;
        Vector2 cameraPosition;
        float scroll;

        /// <param name="speed">Meters a frame the band moves while the camera moves</param>
        /// <param name="position">Pixel camera space; its Y is where the band is drawn on screen</param>
        public Layer(Vector2 speed, Vector2 position, float layerDepth)
        {
            this.speed = speed;
            this.position = position;
            this.layerDepth = layerDepth;
        }
        #region Attributes
        /// <summary>
        /// Gets/Sets the band's start in the pixel camera's space
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Gets the band's length in pixels, all its repeats
        /// </summary>
        public float Width
        {
            get { return texture.Width * count * scale; }
        }
        #endregion

        /// <summary>
        /// Sets the band's background, Config.BackgroundsSpritesPath + name + levelNumber, repeated
        /// count times
        /// </summary>
        public void AddBackground(string name, int levelNumber, int count, float scale, float rotation)
        {
            this.textureName = Config.BackgroundsSpritesPath + name + levelNumber;
            this.count = count;
            this.scale = scale;
            this.rotation = rotation;
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(textureName);
        }

        /// <summary>
        /// Scrolls the band by its speed in each frame that the camera moves
        /// </summary>
        /// <param name="cameraPosition">The pixel camera's position, negated</param>
        public void Update(Vector2 cameraPosition)
        {
            scroll += Camera.WorldToCamera(speed.X) * Math.Sign(this.cameraPosition.X - cameraPosition.X);
            this.cameraPosition = cameraPosition;
        }

        public void Draw(SpriteBatch spriteBatch, Camera2D camera)
        {
            // The batch's wrapping sampler repeats the texture past its edge, so the band spans the
            // whole view at any scroll.
            spriteBatch.Draw(texture, new Vector2(0, position.Y),
                             new Rectangle((int)scroll, 0, (int)(camera.ScreenWidth / scale), texture.Height),
                             Color.White, rotation, Vector2.Zero, scale, SpriteEffects.None, layerDepth);
        }
    }
}
