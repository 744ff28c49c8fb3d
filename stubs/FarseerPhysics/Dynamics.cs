// Stand-in for the Farseer Physics Engine, written for this game: axis-aligned rectangles only,
// with the members the game calls. See the README.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType
    {
        Static,
        Dynamic
    }

    /// <summary>
    /// Called for each pair of fixtures whose bounds overlap or touch.
    /// </summary>
    public delegate void BroadphaseDelegate(ref FixtureProxy proxyA, ref FixtureProxy proxyB);

    /// <summary>
    /// A fixture as the broadphase hands it on.
    /// </summary>
    public struct FixtureProxy
    {
        public Fixture Fixture;
    }

    public class ContactManager
    {
        public BroadphaseDelegate OnBroadphaseCollision;
    }

    /// <summary>
    /// A rectangle centred on its body.
    /// </summary>
    public class Fixture
    {
        public Fixture(Body body, float width, float height, float density, object userData)
        {
            Body = body;
            Width = width;
            Height = height;
            Density = density;
            UserData = userData;
            body.FixtureList.Add(this);
        }

        public Body Body { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public float Density { get; set; }
        public bool IsSensor { get; set; }
        public object UserData { get; set; }

        /// <summary>
        /// How far the two rectangles overlap on each axis; negative where they are apart.
        /// </summary>
        internal Vector2 Overlap(Fixture other)
        {
            Vector2 distance = Body.Position - other.Body.Position;
            return new Vector2((Width + other.Width) / 2 - Math.Abs(distance.X),
                               (Height + other.Height) / 2 - Math.Abs(distance.Y));
        }
    }

    public class Body
    {
        public Body(World world)
        {
            FixtureList = new List<Fixture>();
            world.BodyList.Add(this);
        }

        public List<Fixture> FixtureList { get; private set; }
        public BodyType BodyType { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 LinearVelocity { get; set; }
        public float Mass { get; private set; }

        /// <summary>
        /// Sets every fixture of the body as a sensor: it reports touches and is never pushed.
        /// </summary>
        public bool IsSensor
        {
            set
            {
                foreach (Fixture fixture in FixtureList)
                    fixture.IsSensor = value;
            }
        }

        public void ApplyLinearImpulse(Vector2 impulse)
        {
            if (Mass > 0)
                LinearVelocity += impulse / Mass;
        }

        public void ResetDynamics()
        {
            LinearVelocity = Vector2.Zero;
        }

        /// <summary>
        /// Mass from the fixtures, density times area; static bodies have none.
        /// </summary>
        public void ResetMassData()
        {
            Mass = BodyType == BodyType.Dynamic ? FixtureList.Sum(f => f.Density * f.Width * f.Height) : 0;
        }
    }

    public class World
    {
        /// <summary>
        /// Bounds are fattened by this much, so resting contacts are reported.
        /// </summary>
        const float Margin = 0.05f;
        Vector2 gravity;

        public World(Vector2 gravity)
        {
            this.gravity = gravity;
            BodyList = new List<Body>();
            ContactManager = new ContactManager();
        }

        public List<Body> BodyList { get; private set; }
        public ContactManager ContactManager { get; private set; }

        public void RemoveBody(Body body)
        {
            BodyList.Remove(body);
        }

        public void Step(float dt)
        {
            List<Fixture> solids = BodyList.Where(b => b.BodyType == BodyType.Static)
                                           .SelectMany(b => b.FixtureList).Where(f => !f.IsSensor).ToList();
            foreach (Body body in BodyList.Where(b => b.BodyType == BodyType.Dynamic))
            {
                body.LinearVelocity += gravity * dt;
                body.Position += body.LinearVelocity * dt;
                foreach (Fixture fixture in body.FixtureList.Where(f => !f.IsSensor))
                    foreach (Fixture solid in solids)
                        PushOut(fixture, solid);
            }

            List<Fixture> fixtures = BodyList.SelectMany(b => b.FixtureList).ToList();
            for (int i = 0; i < fixtures.Count; i++)
                for (int j = i + 1; j < fixtures.Count; j++)
                {
                    // Pairs with no dynamic body, most of them, are passed over before any overlap
                    // is measured.
                    Body bodyA = fixtures[i].Body;
                    Body bodyB = fixtures[j].Body;
                    if (bodyA == bodyB || (bodyA.BodyType != BodyType.Dynamic && bodyB.BodyType != BodyType.Dynamic))
                        continue;
                    Vector2 overlap = fixtures[i].Overlap(fixtures[j]);
                    if (overlap.X >= -Margin && overlap.Y >= -Margin && ContactManager.OnBroadphaseCollision != null)
                    {
                        FixtureProxy a = new FixtureProxy { Fixture = fixtures[i] };
                        FixtureProxy b = new FixtureProxy { Fixture = fixtures[j] };
                        ContactManager.OnBroadphaseCollision(ref a, ref b);
                    }
                }
        }

        /// <summary>
        /// Moves a dynamic fixture out of a static one along the shallower axis and stops its
        /// motion into it.
        /// </summary>
        static void PushOut(Fixture fixture, Fixture solid)
        {
            Vector2 overlap = fixture.Overlap(solid);
            if (overlap.X <= 0 || overlap.Y <= 0)
                return;
            Body body = fixture.Body;
            Vector2 side = body.Position - solid.Body.Position;
            Vector2 velocity = body.LinearVelocity;
            if (overlap.X < overlap.Y)
            {
                body.Position += new Vector2(side.X < 0 ? -overlap.X : overlap.X, 0);
                if (velocity.X * side.X < 0)
                    velocity.X = 0;
            }
            else
            {
                body.Position += new Vector2(0, side.Y < 0 ? -overlap.Y : overlap.Y);
                if (velocity.Y * side.Y < 0)
                    velocity.Y = 0;
            }
            body.LinearVelocity = velocity;
        }
    }
}

namespace FarseerPhysics.Factories
{
    using FarseerPhysics.Dynamics;

    public static class BodyFactory
    {
        public static Body CreateRectangle(World world, float width, float height, float density,
                                           Vector2 position, object userData)
        {
            Body body = new Body(world);
            body.Position = position;
            new Fixture(body, width, height, density, userData);
            return body;
        }
    }
}
