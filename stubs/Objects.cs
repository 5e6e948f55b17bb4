// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform). Written from the scripts' calls; it is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destruido;
        [NonSerialized] string nombre;
        [NonSerialized] internal readonly int id = ++siguienteId;
        static int siguienteId;

        public virtual string name { get => nombre; set => nombre = value; }

        // A destroyed object equals null while the C# reference lives on.
        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = a is null || a.destruido;
            bool bNulo = b is null || b.destruido;
            if (aNulo || bNulo) return aNulo && bNulo;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destruido;
        /// <summary>
        /// Compares references alone, so a destroyed object does not equal null through Equals
        /// here; in Unity, Equals compares the way the == operator does and counts a destroyed
        /// object as null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static void Destroy(Object obj) => EngineHost.Destruir(obj);
        public static void DontDestroyOnLoad(Object obj) => EngineHost.NoDestruirAlCargar(obj);
        public static T Instantiate<T>(T original) where T : Object => EngineHost.Instanciar(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => EngineHost.Instanciar(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> componentes = new List<Component>();
        [NonSerialized] internal bool activo = true;
        [NonSerialized] internal bool esAsset;
        [NonSerialized] internal bool persistente;
        [NonSerialized] internal bool porDestruir;
        [NonSerialized] Transform miTransform;

        /// <summary>
        /// Any string is accepted. Unity throws when a tag that is not defined in its tag list is
        /// set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>
        /// An object made with a RectTransform among its types has it as its transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            miTransform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            miTransform.gameObject = this;
            componentes.Add(miTransform);
            EngineHost.Registrar(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
            }
        }

        public Transform transform => miTransform;
        public GameObject gameObject => this;
        public bool activeSelf => activo;
        public bool activeInHierarchy => activo && (miTransform.parent is null || miTransform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activo == value) return;
            bool antes = activeInHierarchy;
            activo = value;
            if (antes != activeInHierarchy) EngineHost.CambioDeActividad(this, value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            componentes.Add(c);
            EngineHost.Agregado(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in componentes)
            {
                if (c is T t && !c.destruido) return t;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var lista = new List<T>();
            foreach (Component c in componentes)
            {
                if (c is T t && !c.destruido) lista.Add(t);
            }
            return lista.ToArray();
        }

        /// <summary>
        /// Itself first, then its children in order, depth first; inactive objects are skipped.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var lista = new List<T>();
            Juntar(this, lista);
            return lista.ToArray();
        }

        static void Juntar<T>(GameObject g, List<T> lista)
        {
            if (!g.activo) return;
            lista.AddRange(g.GetComponents<T>());
            foreach (Transform hijo in g.transform.hijos) Juntar(hijo.gameObject, lista);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool habilitado = true;
        [NonSerialized] internal bool despierto;
        [NonSerialized] internal bool iniciado;

        public bool enabled
        {
            get => habilitado;
            set
            {
                if (habilitado == value) return;
                habilitado = value;
                if (despierto && go.activeInHierarchy) EngineHost.Mensaje(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator rutina;
        internal float hasta;
    }

    public class WaitForSeconds
    {
        internal float segundos;

        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal readonly List<Coroutine> rutinas = new List<Coroutine>();
        [NonSerialized] internal readonly List<(string metodo, float hora)> invocaciones = new List<(string, float)>();

        /// <summary>
        /// Calls the named method after the delay, in scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            invocaciones.Add((methodName, Time.time + time));
            EngineHost.Programado(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { rutina = routine };
            rutinas.Add(c);
            EngineHost.Programado(this);
            EngineHost.Avanzar(this, c);
            return c;
        }

        public void StopAllCoroutines() => rutinas.Clear();

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Vector3 posLocal;
        Quaternion rotLocal = Quaternion.identity;
        Vector3 escLocal = Vector3.one;
        [NonSerialized] Transform padre;
        [NonSerialized] internal readonly List<Transform> hijos = new List<Transform>();

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale.
        /// </summary>
        public Transform parent
        {
            get => padre;
            set
            {
                if (ReferenceEquals(padre, value)) return;
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 esc = lossyScale;
                padre?.hijos.Remove(this);
                padre = value;
                padre?.hijos.Add(this);
                position = pos;
                rotation = rot;
                Vector3 escPadre = padre is null ? Vector3.one : padre.lossyScale;
                escLocal = Dividir(esc, escPadre);
            }
        }

        /// <summary>
        /// Hangs this transform under a parent as it is: its local values stay.
        /// </summary>
        internal void Colgar(Transform nuevoPadre)
        {
            padre = nuevoPadre;
            padre.hijos.Add(this);
        }

        public Vector3 localPosition { get => posLocal; set => posLocal = value; }
        public Quaternion localRotation { get => rotLocal; set => rotLocal = value; }
        public Vector3 localScale { get => escLocal; set => escLocal = value; }

        public Vector3 position
        {
            get => padre is null ? posLocal : padre.TransformPoint(posLocal);
            set => posLocal = padre is null ? value : padre.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => padre is null ? rotLocal : padre.rotation * rotLocal;
            set => rotLocal = padre is null ? value : padre.rotation.Inversa * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation. Unity's lossyScale takes the
        /// parent's rotation into account, so the two differ when a rotated parent has unequal
        /// scale on its axes.
        /// </summary>
        public Vector3 lossyScale => padre is null ? escLocal : Vector3.Scale(padre.lossyScale, escLocal);
        public int childCount => hijos.Count;

        public Transform GetChild(int index) => hijos[index];

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = posLocal + rotLocal * Vector3.Scale(escLocal, point);
            return padre is null ? local : padre.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 enPadre = padre is null ? point : padre.InverseTransformPoint(point);
            return Dividir(rotLocal.Inversa * (enPadre - posLocal), escLocal);
        }

        static Vector3 Dividir(Vector3 a, Vector3 b)
            => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 offsetMin
        {
            get => anchoredPosition - Escalar(sizeDelta, pivot);
            set => Bordes(value, offsetMax);
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Escalar(sizeDelta, new Vector2(1 - pivot.x, 1 - pivot.y));
            set => Bordes(offsetMin, value);
        }

        /// <summary>
        /// The size comes from sizeDelta alone. In Unity the rect also adds the parent's size times
        /// the gap between anchorMax and anchorMin, so the two agree only when the anchors
        /// coincide.
        /// </summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);

        void Bordes(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = min + Escalar(sizeDelta, pivot);
        }

        static Vector2 Escalar(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    }
}
