using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorteNo
{
    /// <summary>
    /// A row of equal frames in one texture, each shown for the same time.
    /// </summary>
    class Animation
    {
        Texture2D texture;
        int frameCount;
        float frameTime;
        bool isLooping;
        int frameIndex;
        float elapsed;
        bool isEnded;

        /// <param name="frameTime">Seconds each frame is shown</param>
        public Animation(Texture2D texture, int frameCount, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.frameCount = frameCount;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
        }
        #region Attributes
        /// <summary>
        /// Gets whether an animation that does not loop has shown its last frame
        /// </summary>
        public bool IsEnded
        {
            get { return isEnded; }
        }
        #endregion

        /// <summary>
        /// Starts again from the first frame
        /// </summary>
        public void Reset()
        {
            frameIndex = 0;
            elapsed = 0;
            isEnded = false;
        }

        public void Update(GameTime gameTime)
        {
            elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (!isEnded && elapsed >= frameTime)
            {
                elapsed -= frameTime;
                if (frameIndex < frameCount - 1)
                    frameIndex++;
                else if (isLooping)
                    frameIndex = 0;
                else
                    isEnded = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle destination)
        {
            int frameWidth = texture.Width / frameCount;
            spriteBatch.Draw(texture, destination, new Rectangle(frameIndex * frameWidth, 0, frameWidth, texture.Height),
                             Color.White);
        }
    }
}
