// Stand-in for UnityEngine's built-in components (2D bodies and colliders with Physics2D's
// queries, SpriteRenderer, Camera, AudioSource, ParticleSystem): they keep what the scripts set.
// No renderer and no physics simulation: bodies move only when code sets them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float angularVelocity;
        internal Vector2? centerOfMass;

        /// <summary>The centre of its boxes, as the last GenerateGeometry found it.</summary>
        public Vector2 worldCenterOfMass => centerOfMass ?? (Vector2)transform.position;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask) => _mask.value;
        public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public bool usedByComposite;

        public abstract bool OverlapPoint(Vector2 _point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>The collider that queries see: the composite above a box used by it, else the box.</summary>
        internal Collider2D Body
        {
            get
            {
                CompositeCollider2D composite = usedByComposite ? GetComponentInParent<CompositeCollider2D>() : null;
                return composite != null ? composite : this;
            }
        }

        public override bool OverlapPoint(Vector2 _point) => Enter(_point, _point) >= 0;

        /// <summary>Where the segment a-b enters the box, 0..1 (0 when a is inside), or -1.</summary>
        internal float Enter(Vector2 a, Vector2 b)
        {
            Vector2 la = transform.InverseTransformPoint(a);
            Vector2 d = (Vector2)transform.InverseTransformPoint(b) - la;
            float t0 = 0, t1 = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? la.x : la.y, dp = axis == 0 ? d.x : d.y, h = (axis == 0 ? size.x : size.y) / 2;
                if (Mathf.Abs(dp) < 1e-9f)
                {
                    if (p < -h || p > h)
                        return -1;
                    continue;
                }
                float u = (-h - p) / dp, v = (h - p) / dp;
                t0 = System.Math.Max(t0, System.Math.Min(u, v));
                t1 = System.Math.Min(t1, System.Math.Max(u, v));
                if (t0 > t1)
                    return -1;
            }
            return t0;
        }
    }

    public class CompositeCollider2D : Collider2D
    {
        internal IEnumerable<BoxCollider2D> Boxes => Engine.Live<BoxCollider2D>().Where(b => b.isActiveAndEnabled && b.Body == this);

        public override bool OverlapPoint(Vector2 _point) => Boxes.Any(b => b.OverlapPoint(_point));

        /// <summary>Finds the body's centre of mass: the centre of its boxes, weighted by area.</summary>
        public void GenerateGeometry()
        {
            Vector2 sum = Vector2.zero;
            float area = 0;
            foreach (BoxCollider2D box in Boxes)
            {
                Vector3 scale = box.transform.lossyScale;
                float a = Mathf.Abs(box.size.x * scale.x * box.size.y * scale.y);
                sum += (Vector2)box.transform.position * a;
                area += a;
            }
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            if (rb != null && area > 0)
                rb.centerOfMass = sum / area;
        }
    }

    public class BoxCollider : Behaviour
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 _origin, Vector2 _direction, float _distance, int _layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(_origin, _direction, _distance, _layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        /// <summary>The enabled, non-trigger colliders on the mask's layers that the ray meets,
        /// nearest first; a ray that starts inside one meets it at once.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 _origin, Vector2 _direction, float _distance, int _layerMask)
        {
            Vector2 end = _origin + _direction.normalized * _distance;
            Dictionary<Collider2D, float> nearest = new Dictionary<Collider2D, float>();
            foreach (BoxCollider2D box in Engine.Live<BoxCollider2D>())
            {
                Collider2D body = box.Body;
                if (!box.isActiveAndEnabled || !body.isActiveAndEnabled || body.isTrigger || (_layerMask & (1 << body.gameObject.layer)) == 0)
                    continue;
                float t = box.Enter(_origin, end);
                if (t >= 0 && (!nearest.TryGetValue(body, out float old) || t < old))
                    nearest[body] = t;
            }
            return nearest.OrderBy(p => p.Value).Select(p => new RaycastHit2D
            {
                collider = p.Key,
                point = _origin + (end - _origin) * p.Value,
                distance = p.Value * _distance
            }).ToArray();
        }
    }

    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        /// <summary>No particles are simulated, so there are none to clear.</summary>
        public void Clear(bool _withChildren)
        {
        }
    }
}
