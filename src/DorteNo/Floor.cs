using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using SytaVio.Camera;

namespace DorteNo
{
    /// <summary>
    /// Ground, 1000 px long, so floors set 1100 px apart leave gaps to fall through.
    /// </summary>
    class Floor : MapObject
    {
        public Floor(World world, Vector2 position, float repeatCycle)
            : base(world, position, Camera.CameraToWorld(1000), Camera.CameraToWorld(64), repeatCycle, "Sprites/Floor")
        {
        }
    }
}
