// Stand-in for Unity's Rigidbody2D: a point body moved each fixed step (gravity, velocity, forces, MovePosition, constraints).
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;
        [NonSerialized] bool moving;
        [NonSerialized] Vector2 moveTarget;

        public Vector2 position
        {
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // Applied at the next physics step.
        public void MovePosition(Vector2 target)
        {
            moving = true;
            moveTarget = target;
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // ForceMode2D.Force changes velocity at once by force times fixedDeltaTime over mass,
            // while Unity gathers the force and applies it during the next physics step, so
            // velocity read between AddForce and that step differs from Unity's.
            float k = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity = velocity + force * k;
        }

        internal bool Simulating { get { return simulated && !destroyed && gameObject.activeInHierarchy && !gameObject.IsAsset; } }

        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) { moving = false; return; }
            bool freezeX = (constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
            bool freezeY = (constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
            Vector2 p = position;
            if (moving)
            {
                moving = false;
                position = new Vector2(freezeX ? p.x : moveTarget.x, freezeY ? p.y : moveTarget.y);
                return;
            }
            Vector2 v = velocity;
            if (bodyType == RigidbodyType2D.Dynamic) v = v + Physics2D.gravity * (gravityScale * dt);
            if (freezeX) v.x = 0f;
            if (freezeY) v.y = 0f;
            velocity = v;
            if (v.x != 0f || v.y != 0f) position = new Vector2(p.x + v.x * dt, p.y + v.y * dt);
        }
    }
}
