// Stand-in for Unity's physics: boxes centred on their transforms, without rotation or gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        // Faces that only touch do not overlap.
        internal bool Overlaps(Vector3 centre, Collider other)
        {
            Vector3 otherCentre = other.transform.position;
            return Enumerable.Range(0, 3).All(i => Math.Abs(centre[i] - otherCentre[i]) < (size[i] + other.size[i]) / 2);
        }
    }

    public class CharacterController : Collider
    {
        // Goes along x, y and z in turn, stopping flush against solid colliders.
        public void Move(Vector3 motion)
        {
            Vector3 centre = transform.position;
            for (int i = 0; i < 3; i++)
            {
                if (motion[i] == 0)
                {
                    continue;
                }
                centre[i] += motion[i];
                foreach (Collider solid in Engine.All<Collider>().Where(c => !c.isTrigger && c.gameObject != gameObject))
                {
                    if (Overlaps(centre, solid))
                    {
                        centre[i] = solid.transform.position[i] - Math.Sign(motion[i]) * (size[i] + solid.size[i]) / 2;
                    }
                }
            }
            transform.position = centre;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force;
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // Whether a collider on a layer in the mask touches the sphere.
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Engine.All<Collider>().Any(c => (layerMask & 1 << c.gameObject.layer) != 0 && Enumerable.Range(0, 3)
                .Sum(i => Math.Pow(Math.Max(Math.Abs(position[i] - c.transform.position[i]) - c.size[i] / 2, 0), 2)) <= radius * radius);

        // Moves rigidbodies, then tells both sides of each trigger overlap that begins or ends.
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.All<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Engine.All<Collider>();
            HashSet<(Collider, Collider)> now = colliders.SelectMany((a, i) => colliders.Skip(i + 1)
                .Where(b => a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps(a.transform.position, b))
                .Select(b => (a, b))).ToHashSet();
            var begun = now.Except(contacts).ToList();
            // An object destroyed while overlapping gets no exit message, nor does its partner.
            var ended = contacts.Except(now).Where(pair => pair.Item1 && pair.Item2).ToList();
            contacts = now;
            begun.ForEach(pair => Tell(pair, "OnTriggerEnter"));
            ended.ForEach(pair => Tell(pair, "OnTriggerExit"));
        }

        private static void Tell((Collider a, Collider b) pair, string message)
        {
            pair.a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Engine.Send(m, message, pair.b));
            pair.b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Engine.Send(m, message, pair.a));
        }
    }
}
