using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace DorteNo
{
    /// <summary>
    /// Adds to the bonus count and the score.
    /// </summary>
    class Bonus : Item
    {
        public Bonus(World world, Vector2 position)
            : base(world, position, "HUD/bonus")
        {
        }
    }
}
