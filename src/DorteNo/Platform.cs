using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using SytaVio.Camera;

namespace DorteNo
{
    /// <summary>
    /// A ledge, 128 px long, so platforms set 200 px apart can be jumped between.
    /// </summary>
    class Platform : MapObject
    {
        public Platform(World world, Vector2 position, float repeatCycle)
            : base(world, position, Camera.CameraToWorld(128), Camera.CameraToWorld(32), repeatCycle, "Sprites/Platform")
        {
        }
    }
}
