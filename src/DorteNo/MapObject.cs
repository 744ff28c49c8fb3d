using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace DorteNo
{
    /// <summary>
    /// A static, solid piece of the map that comes back ahead once it is left behind.
    /// </summary>
    abstract class MapObject : GameObject
    {
        float repeatPosition;

        /// <param name="repeatCycle">Meters after its own place where it comes back</param>
        public MapObject(World world, Vector2 position, float width, float height, float repeatCycle,
                         string textureName)
            : base(world, position, width, height, BodyType.Static, false, textureName)
        {
            this.repeatPosition = position.X + repeatCycle;
        }
        #region Attributes
        /// <summary>
        /// Gets/Sets the X in meters that the object moves to next
        /// </summary>
        public float RepeatPosition
        {
            get { return repeatPosition; }
            set { repeatPosition = value; }
        }
        #endregion
    }
}
