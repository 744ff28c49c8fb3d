/*
 * A static sensor item; when the player touches it, it adds one life.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace DorteNo
{
    /// <summary>
    /// Adds a life.
    /// </summary>
    class Life : Item
    {
        public Life(World world, Vector2 position)
            : base(world, position, "HUD/caramelo")
        {
        }
    }
}
