// Stand-in for Unity's 2D physics, plain: bodies fall with gravity and drag, boxes are tested in
// their object's rotated frame against each body's position, triggers report entering and leaving,
// and a solid box stops the body's motion into it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Step()
        {
            var dt = Time.deltaTime;
            var live = Engine.Live().ToList();
            var boxes = live.SelectMany(go => go.components.OfType<BoxCollider2D>()).ToList();
            foreach (var body in live.SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
            {
                // Drag multiplies the velocity by 1 - drag·dt, clamped to 0..1, so drag 1 at dt
                // 1/60 keeps 59/60 of it each step; Box2D under Unity divides by 1 + drag·dt
                // instead, keeping 60/61.
                var velocity = (body.velocity + gravity * (body.gravityScale * dt)) * Mathf.Clamp(1 - body.drag * dt, 0, 1);
                var next = (Vector2)body.transform.position + velocity * dt;
                var wall = boxes.Find(box => !box.isTrigger && box.gameObject != body.gameObject && box.Contains(next));
                if (wall == null)
                {
                    body.transform.position = next;
                    body.velocity = velocity;
                }
                else
                {
                    if (wall != body.touching)
                        Engine.SendAll(body.gameObject, "OnCollisionEnter2D", new Collision2D { relativeVelocity = velocity });
                    // Stops the motion into the box and slides along it.
                    var alongX = (Vector2)body.transform.position + new Vector2(velocity.x * dt, 0);
                    var alongY = (Vector2)body.transform.position + new Vector2(0, velocity.y * dt);
                    body.velocity = !wall.Contains(alongX) ? new Vector2(velocity.x, 0) : !wall.Contains(alongY) ? new Vector2(0, velocity.y) : new Vector2();
                    body.transform.position = (Vector2)body.transform.position + body.velocity * dt;
                }
                body.touching = wall;
                foreach (var trigger in boxes.Where(box => box.isTrigger && box.gameObject != body.gameObject))
                {
                    if (trigger.Contains(body.transform.position))
                    {
                        if (trigger.inside.Add(body)) Engine.SendAll(body.gameObject, "OnTriggerEnter2D", trigger);
                    }
                    else if (trigger.inside.Remove(body)) Engine.SendAll(body.gameObject, "OnTriggerExit2D", trigger);
                }
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;
        internal Collider2D touching;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        internal readonly HashSet<Rigidbody2D> inside = new HashSet<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 point)
        {
            var local = (Vector2)(Quaternion.Inverse(transform.rotation) * (Vector2)(point - (Vector2)transform.position)) - offset;
            return Mathf.Abs(local.x) <= size.x / 2 && Mathf.Abs(local.y) <= size.y / 2;
        }
    }

    public class PhysicsMaterial2D : Object { }

    public class Collision2D
    {
        public Vector2 relativeVelocity { get; internal set; }
    }
}
