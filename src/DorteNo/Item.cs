using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace DorteNo
{
    /// <summary>
    /// Something the player picks up: a static sensor that exists until it is removed.
    /// </summary>
    abstract class Item : GameObject
    {
        bool exists = true;

        public Item(World world, Vector2 position, string textureName)
            : base(world, position, 0.5f, 0.5f, BodyType.Static, true, textureName)
        {
        }
        #region Attributes
        /// <summary>
        /// Gets whether the item is still in play; the level takes it out once it is not
        /// </summary>
        public bool Exists
        {
            get { return exists; }
        }
        #endregion

        public void Remove()
        {
            exists = false;
        }
    }
}
