// Stand-in for the Farseer Physics Engine's debug view, written for this game: it outlines each
// fixture's rectangle. See the README.
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FarseerPhysics.DebugViews
{
    public class DebugViewXNA
    {
        World world;
        GraphicsDevice graphicsDevice;
        BasicEffect effect;

        public DebugViewXNA(World world)
        {
            this.world = world;
        }

        /// <summary>
        /// The content argument is ignored here, so no asset is loaded; the engine's debug view
        /// loads a font from it to draw its text panels, which this stub never draws.
        /// </summary>
        public void LoadContent(GraphicsDevice device, ContentManager content)
        {
            graphicsDevice = device;
            effect = new BasicEffect(device);
            effect.VertexColorEnabled = true;
        }

        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws the outlines in meters through the given projection and view.
        /// </summary>
        public void RenderDebugData(ref Matrix projection, ref Matrix view)
        {
            List<VertexPositionColor> lines = new List<VertexPositionColor>();
            foreach (Body body in world.BodyList)
                foreach (Fixture fixture in body.FixtureList)
                {
                    Color color = fixture.IsSensor ? Color.Yellow :
                                  body.BodyType == BodyType.Dynamic ? Color.Red : Color.LimeGreen;
                    Vector2 half = new Vector2(fixture.Width, fixture.Height) / 2;
                    Vector2[] corners = { body.Position - half, body.Position + new Vector2(half.X, -half.Y),
                                          body.Position + half, body.Position + new Vector2(-half.X, half.Y) };
                    for (int i = 0; i < 4; i++)
                    {
                        lines.Add(new VertexPositionColor(new Vector3(corners[i], 0), color));
                        lines.Add(new VertexPositionColor(new Vector3(corners[(i + 1) % 4], 0), color));
                    }
                }
            if (lines.Count == 0)
                return;
            effect.Projection = projection;
            effect.View = view;
            effect.World = Matrix.Identity;
            effect.CurrentTechnique.Passes[0].Apply();
            graphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, lines.ToArray(), 0, lines.Count / 2);
        }
    }
}
