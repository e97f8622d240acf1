// Stand-in for UnityEngine.Rigidbody2D, written for this project (Dinocide scripts on .NET); not Unity's code.
// Keeps velocity, forces and gravity, and moves its body each fixed step of the frame loop (no contacts solved).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();

        private Vector2 accumulatedForce;

        private float accumulatedTorque;

        private bool hasPendingRotation;

        private float pendingRotation;

        static Rigidbody2D()
        {
            FrameLoop.PhysicsStep += Step;
        }

        internal Rigidbody2D()
        {
            this.gravityScale = 1f;
            Bodies.Add(this);
        }

        public Vector2 velocity { get; set; }

        public float angularVelocity { get; set; }

        public float gravityScale { get; set; }

        public float drag { get; set; }

        public bool isKinematic { get; set; }

        /// <summary>Degrees around the z axis, as the body's transform shows it.</summary>
        private float rotation
        {
            get { return this.transform.rotation.eulerAngles.z; }
            set { this.transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (this.isKinematic)
            {
                return;
            }

            if (mode == ForceMode2D.Impulse)
            {
                // The impulse is added to the velocity undivided; Unity divides it by the body's
                // mass.
                this.velocity += force;
            }
            else
            {
                this.accumulatedForce += force;
            }
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (this.isKinematic)
            {
                return;
            }

            if (mode == ForceMode2D.Impulse)
            {
                this.angularVelocity += torque;
            }
            else
            {
                this.accumulatedTorque += torque;
            }
        }

        /// <summary>Turns the body to the angle (degrees) at the next fixed step.</summary>
        public void MoveRotation(float angle)
        {
            this.hasPendingRotation = true;
            this.pendingRotation = angle;
        }

        internal override void OnDestroyed()
        {
            Bodies.Remove(this);
        }

        private static void Step(float deltaTime)
        {
            Bodies.RemoveAll(b => b.IsDestroyed || (b.gameObject != null && b.gameObject.IsDestroyed));
            foreach (var body in Bodies.ToArray())
            {
                if (body.gameObject != null && body.gameObject.IsLive)
                {
                    body.Simulate(deltaTime);
                }
            }
        }

        private void Simulate(float deltaTime)
        {
            if (!this.isKinematic)
            {
                // A Force-mode force counts straight as acceleration here, as if the mass were 1;
                // Unity divides the force by the body's mass.
                var acceleration = this.accumulatedForce + (Physics2D.gravity * this.gravityScale);
                var newVelocity = this.velocity + (acceleration * deltaTime);
                newVelocity *= 1f / (1f + (deltaTime * this.drag));
                this.velocity = newVelocity;
                // Torque is added to angular velocity with no rotational inertia; in Unity the
                // inertia scales how much it turns the body.
                this.angularVelocity += this.accumulatedTorque * deltaTime;
            }

            this.accumulatedForce = Vector2.zero;
            this.accumulatedTorque = 0f;

            var transform = this.transform;
            var position = transform.position;
            transform.position = new Vector3(
                position.x + (this.velocity.x * deltaTime),
                position.y + (this.velocity.y * deltaTime),
                position.z);

            if (this.hasPendingRotation)
            {
                this.hasPendingRotation = false;
                this.rotation = this.pendingRotation;
            }
            else if (this.angularVelocity != 0f)
            {
                this.rotation += this.angularVelocity * deltaTime;
            }
        }
    }
}
