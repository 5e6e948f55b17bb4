// Stand-in for the Unity engine: Time, Input, Camera, Screen, SystemInfo, PlayerPrefs, scenes,
// Application, Debug, and the devices (audio, animator) and renderers, which print or store and
// draw nothing. Written from the scripts' calls; it is not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Paso = 0.02f;

        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }

        /// <summary>
        /// Each call advances by a fixed 0.02 s, whereas Unity measures the real time between
        /// frames; timeScale still scales deltaTime and time, so with timeScale 0.5 deltaTime is
        /// 0.01.
        /// </summary>
        internal static void Avanzar()
        {
            unscaledDeltaTime = Paso;
            deltaTime = Paso * timeScale;
            time += deltaTime;
        }

        internal static void Reiniciar()
        {
            timeScale = 1;
            deltaTime = 0;
            unscaledDeltaTime = 0;
            time = 0;
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Input as the host sets it; as in the engine, the first finger also drives the pointer and
    /// the left button.
    /// </summary>
    public static class Input
    {
        internal static Vector3 puntero;
        internal static readonly bool[] botones = new bool[3];
        internal static readonly List<KeyCode> teclasPendientes = new List<KeyCode>();
        internal static Vector2[] dedosPendientes;
        static readonly bool[] antes = new bool[3];
        static readonly bool[] ahora = new bool[3];
        static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
        static Touch[] dedos = new Touch[0];

        public static Vector3 mousePosition => dedos.Length > 0 ? (Vector3)dedos[0].position : puntero;
        public static bool anyKeyDown => teclas.Count > 0 || GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2);
        public static int touchCount => dedos.Length;
        public static Touch[] touches => dedos;

        public static bool GetMouseButton(int button) => ahora[button];
        public static bool GetMouseButtonDown(int button) => ahora[button] && !antes[button];
        public static bool GetKeyDown(KeyCode key) => teclas.Contains(key);

        internal static void EmpezarFrame()
        {
            teclas.Clear();
            teclas.UnionWith(teclasPendientes);
            teclasPendientes.Clear();
            if (dedosPendientes != null)
            {
                var nuevos = new List<Touch>();
                for (int i = 0; i < dedosPendientes.Length; i++)
                {
                    TouchPhase fase = i >= dedos.Length || dedos[i].phase == TouchPhase.Ended ? TouchPhase.Began
                        : dedos[i].position == dedosPendientes[i] ? TouchPhase.Stationary : TouchPhase.Moved;
                    nuevos.Add(new Touch { position = dedosPendientes[i], phase = fase });
                }
                if (dedosPendientes.Length == 0)
                {
                    foreach (Touch d in dedos) nuevos.Add(new Touch { position = d.position, phase = TouchPhase.Ended });
                }
                dedos = nuevos.ToArray();
                dedosPendientes = null;
            }
            else if (dedos.Length > 0)
            {
                var siguen = new List<Touch>();
                foreach (Touch d in dedos)
                {
                    if (d.phase != TouchPhase.Ended) siguen.Add(new Touch { position = d.position, phase = TouchPhase.Stationary });
                }
                dedos = siguen.ToArray();
            }
            for (int b = 0; b < 3; b++) ahora[b] = botones[b] || (b == 0 && dedos.Length > 0 && dedos[0].phase != TouchPhase.Ended);
        }

        internal static void TerminarFrame() => Array.Copy(ahora, antes, 3);

        internal static void Reiniciar()
        {
            puntero = Vector3.zero;
            Array.Clear(botones, 0, 3);
            Array.Clear(antes, 0, 3);
            Array.Clear(ahora, 0, 3);
            teclasPendientes.Clear();
            teclas.Clear();
            dedosPendientes = null;
            dedos = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 unless the host sets it, whereas Unity reports the actual window
        /// or display size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        /// <summary>
        /// Only stored here: setting orientation or the autorotate flags rotates nothing, unlike
        /// Unity on a handheld device.
        /// </summary>
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;

        internal static void Reiniciar()
        {
            width = 1920;
            height = 1080;
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Desktop unless the host sets it, whereas Unity reports the kind of device the player
        /// runs on.
        /// </summary>
        public static DeviceType deviceType { get; internal set; } = DeviceType.Desktop;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Always orthographic: half the height of the view in world units.
        /// </summary>
        public float orthographicSize = 5;

        /// <summary>
        /// The active camera whose object is tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineHost.objetos)
                {
                    if (!g.destruido && g.tag == "MainCamera" && g.activeInHierarchy && !EngineHost.EsAsset(g))
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Treats the camera as orthographic and ignores its rotation, unlike Unity, which uses the
        /// camera's projection and full transform.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unidad = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unidad, p.y + (position.y - Screen.height / 2f) * unidad, p.z + position.z);
        }
    }

    /// <summary>
    /// Kept in memory; when the host names a file, read from it at start and written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> valores = new Dictionary<string, object>();
        static string archivo;

        public static int GetInt(string key, int defaultValue = 0) => valores.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => valores.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => valores.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Poner(key, value);
        public static void SetFloat(string key, float value) => Poner(key, value);
        public static void SetString(string key, string value) => Poner(key, value);

        public static void DeleteAll()
        {
            valores.Clear();
            Guardar();
        }

        static void Poner(string clave, object valor)
        {
            valores[clave] = valor;
            Guardar();
        }

        static void Guardar()
        {
            if (archivo == null) return;
            var lineas = new List<string>();
            foreach (var par in valores)
            {
                string tipo = par.Value is int ? "int" : par.Value is float ? "float" : "string";
                lineas.Add($"{par.Key}\t{tipo}\t{Convert.ToString(par.Value, CultureInfo.InvariantCulture)}");
            }
            File.WriteAllLines(archivo, lineas);
        }

        internal static void Archivo(string ruta)
        {
            archivo = ruta;
            valores.Clear();
            if (!File.Exists(ruta)) return;
            foreach (string linea in File.ReadAllLines(ruta))
            {
                string[] partes = linea.Split('\t');
                if (partes.Length != 3) continue;
                if (partes[1] == "int") valores[partes[0]] = int.Parse(partes[2], CultureInfo.InvariantCulture);
                else if (partes[1] == "float") valores[partes[0]] = float.Parse(partes[2], CultureInfo.InvariantCulture);
                else valores[partes[0]] = partes[2];
            }
        }

        internal static void Reiniciar()
        {
            archivo = null;
            valores.Clear();
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and the program goes on running, whereas a Unity player raises the
        /// event and then closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Reiniciar() => quitting = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// A blank placeholder with a name.
        /// </summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// A blank placeholder with a name.
        /// </summary>
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>
    /// Plays nothing: prints one line a call, naming the object, the clip and the volume.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;

        public void PlayOneShot(AudioClip clip)
            => Console.WriteLine($"sound {name}: {(clip == null ? "none" : clip.name)} at volume {Formato.N(volume)}");

        public void Stop() => Console.WriteLine($"sound {name}: stop");
    }

    /// <summary>
    /// Animates nothing: prints one line a trigger.
    /// </summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine($"animator {this.name}: {name}");
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] puntos = new Vector3[0];
        public bool loop;
        public float startWidth = 1;
        public float endWidth = 1;

        public int positionCount
        {
            get => puntos.Length;
            set => Array.Resize(ref puntos, value);
        }

        public void SetPosition(int index, Vector3 position) => puntos[index] = position;
        public Vector3 GetPosition(int index) => puntos[index];
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.CargarEscena(sceneBuildIndex);

        public static Scene GetActiveScene() => EngineHost.escenaActiva;
    }
}
