using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace DorteNo
{
    /// <summary>
    /// A game object's physics rectangle; its fixture's UserData is the object, so collisions
    /// can be traced back to it.
    /// </summary>
    class Box
    {
        Body body;

        public Box(World world, GameObject owner, Vector2 position, float width, float height,
                   BodyType bodyType, bool isSensor)
        {
            body = BodyFactory.CreateRectangle(world, width, height, 1f, position, owner);
            body.BodyType = bodyType;
            body.IsSensor = isSensor;
            body.ResetMassData();
        }
        #region Attributes
        /// <summary>
        /// Gets the physics body
        /// </summary>
        public Body Body
        {
            get { return body; }
        }
        #endregion
    }
}
