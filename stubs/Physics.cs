// Stand-in for the Unity engine: a plain physics. Bodies move by their velocity; no gravity, forces,
// joint solving or collision response. Contacts and queries use axis-aligned bounds. Written from
// the scripts' calls; it is not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [NonSerialized] public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool isKinematic;
        /// <summary>
        /// Stored only. Paso neither reads nor changes it, and the transform does not turn with it,
        /// whereas in Unity the body's rotation drives the object's rotation.
        /// </summary>
        public float rotation;
        /// <summary>
        /// Stored only. Paso moves a body by its full velocity whatever constraints are set,
        /// whereas in Unity a frozen position axis stays put.
        /// </summary>
        public RigidbodyConstraints2D constraints;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class HingeJoint2D : AnchoredJoint2D { }

    public class FixedJoint2D : AnchoredJoint2D { }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float frequency = 1;
        public float dampingRatio;
    }

    /// <summary>
    /// The 3D fixed joint, which the scripts only look for.
    /// </summary>
    public class FixedJoint : Component { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// Axis-aligned around TransformPoint(offset), scaled by the world scale; rotation is
        /// ignored.
        /// </summary>
        public virtual Bounds bounds
        {
            get
            {
                Vector2 c = transform.TransformPoint(offset);
                Vector2 e = Extension(transform.lossyScale);
                return new Bounds(c - e, c + e);
            }
        }

        internal virtual Vector2 Extension(Vector3 escala) => Vector2.zero;

        public virtual bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            Bounds b = bounds;
            return new Vector2(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y));
        }

        /// <summary>
        /// The body on its object or a parent's.
        /// </summary>
        internal Rigidbody2D Cuerpo()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Extension(Vector3 s) => new Vector2(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Extension(Vector3 s)
        {
            float r = Radio(s);
            return new Vector2(r, r);
        }

        float Radio(Vector3 s) => radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));

        public override bool OverlapPoint(Vector2 point)
            => Vector2.Distance(transform.TransformPoint(offset), point) <= Radio(transform.lossyScale);
    }

    /// <summary>
    /// A collider through local points; its bounds hold every point.
    /// </summary>
    public abstract class PuntosCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        /// <summary>
        /// Both OverlapPoint and contact detection use this box. A point inside the box but outside
        /// the outline therefore still counts, unlike Unity, which tests the shape itself.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (points.Length == 0) return new Bounds(transform.position, transform.position);
                Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
                Vector2 max = new Vector2(float.MinValue, float.MinValue);
                foreach (Vector2 p in points)
                {
                    Vector2 w = transform.TransformPoint(p + offset);
                    min = new Vector2(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
                    max = new Vector2(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
                }
                return new Bounds(min, max);
            }
        }
    }

    public class PolygonCollider2D : PuntosCollider2D { }

    public class EdgeCollider2D : PuntosCollider2D
    {
        public EdgeCollider2D() { points = new[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) }; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Stored only: the stand-in applies no gravity.
        /// </summary>
        public static Vector2 gravity = new Vector2(0, -9.81f);

        const float Margen = 1e-4f;
        static Dictionary<long, (Collider2D a, Collider2D b, bool disparador)> contactos = new Dictionary<long, (Collider2D, Collider2D, bool)>();

        internal static void Reiniciar()
        {
            gravity = new Vector2(0, -9.81f);
            contactos.Clear();
        }

        static bool Activo(Collider2D c)
            => !c.destruido && c.enabled && c.gameObject.activeInHierarchy && !EngineHost.EsAsset(c.gameObject);

        /// <summary>
        /// The most recently created collider that holds the point, or null.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            for (int i = EngineHost.colliders.Count - 1; i >= 0; i--)
            {
                Collider2D c = EngineHost.colliders[i];
                if (Activo(c) && c.OverlapPoint(point)) return c;
            }
            return null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) => Buscar(c => c.OverlapPoint(point));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
            => Buscar(c => Vector2.Distance(c.ClosestPoint(point), point) <= radius);

        /// <summary>
        /// The angle is ignored.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
            => Buscar(c => Solapan(c.bounds, new Bounds(point - size / 2, point + size / 2), 0));

        static Collider2D[] Buscar(Func<Collider2D, bool> condicion)
        {
            var lista = new List<Collider2D>();
            foreach (Collider2D c in EngineHost.colliders.ToArray())
            {
                if (Activo(c) && condicion(c)) lista.Add(c);
            }
            return lista.ToArray();
        }

        static bool Solapan(Bounds a, Bounds b, float margen)
            => a.min.x < b.max.x - margen && b.min.x < a.max.x - margen && a.min.y < b.max.y - margen && b.min.y < a.max.y - margen;

        /// <summary>
        /// Moves every body by its velocity, then sends Enter for pairs that start to overlap and
        /// Exit for pairs that stop (or lose a side).
        /// </summary>
        internal static void Paso()
        {
            foreach (Rigidbody2D rb in EngineHost.cuerpos.ToArray())
            {
                if (!rb.destruido && rb.gameObject.activeInHierarchy && !EngineHost.EsAsset(rb.gameObject) && (rb.velocity.x != 0 || rb.velocity.y != 0))
                {
                    rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
                }
            }

            var activos = new List<Collider2D>();
            foreach (Collider2D c in EngineHost.colliders)
            {
                if (Activo(c)) activos.Add(c);
            }
            var limites = new Bounds[activos.Count];
            var cuerposDe = new Rigidbody2D[activos.Count];
            var celdas = new Dictionary<long, List<int>>();
            for (int i = 0; i < activos.Count; i++)
            {
                limites[i] = activos[i].bounds;
                cuerposDe[i] = activos[i].Cuerpo();
                int x0 = Celda(limites[i].min.x), x1 = Celda(limites[i].max.x);
                int y0 = Celda(limites[i].min.y), y1 = Celda(limites[i].max.y);
                for (int x = x0; x <= x1; x++)
                {
                    for (int y = y0; y <= y1; y++)
                    {
                        long k = ((long)x << 32) ^ (uint)y;
                        if (!celdas.TryGetValue(k, out List<int> l)) celdas[k] = l = new List<int>();
                        l.Add(i);
                    }
                }
            }

            var actuales = new Dictionary<long, (Collider2D a, Collider2D b, bool disparador)>();
            foreach (List<int> l in celdas.Values)
            {
                for (int m = 0; m < l.Count; m++)
                {
                    for (int n = m + 1; n < l.Count; n++)
                    {
                        int i = l[m], j = l[n];
                        if (cuerposDe[i] == null && cuerposDe[j] == null || ReferenceEquals(cuerposDe[i], cuerposDe[j])) continue;
                        Collider2D a = activos[i], b = activos[j];
                        long clave = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                        if (actuales.ContainsKey(clave) || !Solapan(limites[i], limites[j], Margen)) continue;
                        actuales[clave] = contactos.TryGetValue(clave, out var previo) ? previo : (a, b, a.isTrigger || b.isTrigger);
                    }
                }
            }

            var anteriores = contactos;
            contactos = actuales;
            foreach (var par in actuales)
            {
                if (!anteriores.ContainsKey(par.Key)) Avisar(par.Value, "Enter");
            }
            foreach (var par in anteriores)
            {
                if (!actuales.ContainsKey(par.Key)) Avisar(par.Value, "Exit");
            }
        }

        static int Celda(float v) => (int)Math.Floor(Mathf.Clamp(v, -100, 100));

        static void Avisar((Collider2D a, Collider2D b, bool disparador) par, string fase)
        {
            if (par.disparador)
            {
                EngineHost.MensajeObjeto(par.a.gameObject, "OnTrigger" + fase + "2D", par.b);
                EngineHost.MensajeObjeto(par.b.gameObject, "OnTrigger" + fase + "2D", par.a);
                return;
            }
            Bounds la = par.a.bounds, lb = par.b.bounds;
            var punto = new Vector2((Math.Max(la.min.x, lb.min.x) + Math.Min(la.max.x, lb.max.x)) / 2,
                (Math.Max(la.min.y, lb.min.y) + Math.Min(la.max.y, lb.max.y)) / 2);
            // Each collision message carries one contact, placed at the center of the two bounds'
            // overlap. Unity reports the points where the shapes actually touch.
            EngineHost.MensajeObjeto(par.a.gameObject, "OnCollision" + fase + "2D", Choque(par.b, punto));
            EngineHost.MensajeObjeto(par.b.gameObject, "OnCollision" + fase + "2D", Choque(par.a, punto));
        }

        static Collision2D Choque(Collider2D otro, Vector2 punto) => new Collision2D
        {
            gameObject = otro.gameObject,
            transform = otro.transform,
            collider = otro,
            rigidbody = otro.Cuerpo(),
            contacts = new[] { new ContactPoint2D { point = punto } }
        };
    }
}
