using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The engine's part of a run: starts the game and handles one typed command line at a time, the
/// same way for a person at the console and for the tests.
/// </summary>
public static class Consola
{
    static bool terminado;

    /// <summary>
    /// Resets the stand-in, names the PlayerPrefs file (none in tests), registers the scenes and
    /// opens scene 0 with one frame.
    /// </summary>
    public static void Iniciar(string archivoPrefs)
    {
        EngineHost.Reset();
        ScriptStatic.scripStatic = null;
        terminado = false;
        if (archivoPrefs != null) EngineHost.PrefsFile(archivoPrefs);
        Escenas.Registrar();
        Application.quitting += () => terminado = true;
        SceneManager.LoadScene(0);
        EngineHost.Step();
    }

    /// <summary>
    /// Runs one command line ('#' starts a comment); false once the game has ended.
    /// </summary>
    public static bool Ejecutar(string linea)
    {
        int comentario = linea.IndexOf('#');
        if (comentario >= 0) linea = linea.Substring(0, comentario);
        string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0 || terminado) return !terminado;
        try
        {
            switch (p[0])
            {
                case "screen": EngineHost.SetScreen(int.Parse(p[1]), int.Parse(p[2])); break;
                case "handheld": EngineHost.SetDeviceType(DeviceType.Handheld); break;
                case "mouse": EngineHost.SetPointer(Numero(p[1]), Numero(p[2])); break;
                case "hold": EngineHost.SetMouseButton(int.Parse(p[1]), true); break;
                case "release": EngineHost.SetMouseButton(int.Parse(p[1]), false); break;
                case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(p[1], true)); break;
                case "touch": EngineHost.SetTouches(Dedos(p)); break;
                case "lift": EngineHost.LiftTouches(); break;
                case "click": Clic(Nombre(p, 1, 0)); break;
                case "set": Poner(Nombre(p, 1, 1), Numero(p[p.Length - 1])); break;
                case "push": Empujar(Nombre(p, 1, 2), Numero(p[p.Length - 2]), Numero(p[p.Length - 1])); break;
                case "frames": Cuadros(int.Parse(p[1])); break;
                case "scene":
                    SceneManager.LoadScene(int.Parse(p[1]));
                    Cuadros(1);
                    break;
                case "show": Mostrar(p.Length > 1 ? Nombre(p, 1, 0) : null); break;
                case "quit": terminado = true; break;
                default: Console.WriteLine($"unknown command: {p[0]}"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is KeyNotFoundException)
        {
            Console.WriteLine($"cannot read: {linea.Trim()}");
        }
        return !terminado;
    }

    static float Numero(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static string Nombre(string[] p, int desde, int alFinal)
    {
        if (p.Length - alFinal <= desde) throw new FormatException();
        return string.Join(" ", p, desde, p.Length - alFinal - desde);
    }

    static Vector2[] Dedos(string[] p)
    {
        var dedos = new Vector2[(p.Length - 1) / 2];
        for (int i = 0; i < dedos.Length; i++) dedos[i] = new Vector2(Numero(p[1 + 2 * i]), Numero(p[2 + 2 * i]));
        return dedos;
    }

    static void Cuadros(int n)
    {
        for (int i = 0; i < n && !terminado; i++) EngineHost.Step();
    }

    /// <summary>
    /// Where several active objects share a name, the most recently created one that fits.
    /// </summary>
    static T Buscar<T>(string nombre, Func<T, bool> condicion) where T : Component
    {
        List<GameObject> objetos = EngineHost.Objects;
        for (int i = objetos.Count - 1; i >= 0; i--)
        {
            GameObject g = objetos[i];
            T c = g.GetComponent<T>();
            if (g.name == nombre && g.activeInHierarchy && c != null && condicion(c)) return c;
        }
        return null;
    }

    static void Clic(string nombre)
    {
        Button b = Buscar<Button>(nombre, x => x.enabled && x.interactable);
        if (b == null)
        {
            Console.WriteLine($"no button {nombre} to click");
            return;
        }
        try
        {
            b.onClick.Invoke();
        }
        catch (Exception e)
        {
            Console.WriteLine($"{e.GetType().Name} in the click on {nombre}: {e.Message}");
        }
    }

    static void Poner(string nombre, float valor)
    {
        Slider s = Buscar<Slider>(nombre, x => x.enabled && x.interactable);
        TMP_Dropdown d = Buscar<TMP_Dropdown>(nombre, x => x.enabled && x.interactable);
        if (s != null) s.value = valor;
        else if (d != null) d.value = (int)valor;
        else Console.WriteLine($"no slider or dropdown {nombre} to set");
    }

    static void Empujar(string nombre, float vx, float vy)
    {
        Rigidbody2D rb = Buscar<Rigidbody2D>(nombre, x => true);
        if (rb == null) Console.WriteLine($"no body {nombre} to push");
        else rb.velocity = new Vector2(vx, vy);
    }

    static void Mostrar(string nombre)
    {
        if (nombre == null)
        {
            foreach (GameObject g in EngineHost.Objects.Where(o => o.transform.parent == null)) Escribir(g, 0);
            return;
        }
        Transform t = Buscar<Transform>(nombre, x => true);
        if (t == null) Console.WriteLine($"no object {nombre} to show");
        else Escribir(t.gameObject, 0);
    }

    /// <summary>
    /// One line an active object: name, world position, scale, and what a screen would show of
    /// its components; then its children, indented.
    /// </summary>
    static void Escribir(GameObject g, int nivel)
    {
        if (!g.activeSelf) return;
        var linea = new System.Text.StringBuilder();
        linea.Append(new string(' ', 2 * nivel)).Append(g.name).Append(' ').Append((Vector2)g.transform.position)
            .Append(" scale ").Append((Vector2)g.transform.localScale);
        float giro = g.transform.eulerAngles.z;
        if (giro != 0) linea.Append(" rotation ").Append(Formato.N(giro));
        if (g.transform is RectTransform rt)
        {
            if (rt.anchorMin == rt.anchorMax) linea.Append($" at {rt.anchoredPosition} size {rt.sizeDelta}");
            else linea.Append($" edges {rt.offsetMin} {rt.offsetMax}");
        }
        foreach (Component c in g.GetComponents<Component>())
        {
            switch (c)
            {
                case TMP_Text t: linea.Append($" text \"{t.text.Replace("\n", "\\n")}\""); break;
                case Slider s: linea.Append($" slider {Formato.N(s.value)} [{Formato.N(s.minValue)}..{Formato.N(s.maxValue)}] {(s.interactable ? "interactable" : "locked")}"); break;
                case TMP_Dropdown d: linea.Append($" dropdown {d.value}"); break;
                case Button b: linea.Append(b.interactable ? " button interactable" : " button locked"); break;
                case Image i: linea.Append($" color {i.color}"); break;
                case SpriteRenderer r: linea.Append($" sprite {r.sprite?.name} color {r.color}"); break;
                case Rigidbody2D rb: linea.Append($" velocity {rb.velocity} gravity {Formato.N(rb.gravityScale)}"); break;
                case Joint2D j: linea.Append($" {j.GetType().Name} to {(j.connectedBody == null ? "world" : j.connectedBody.name)}"); break;
                case LineRenderer l: linea.Append(" line").Append(Puntos(l.positionCount, l.GetPosition)); break;
                case EdgeCollider2D e: linea.Append(" edge").Append(Puntos(e.points.Length, i => e.transform.TransformPoint(e.points[i]))); break;
                case SpriteShapeController s: linea.Append(" spline").Append(Puntos(s.spline.GetPointCount(), s.spline.GetPosition)); break;
            }
        }
        Console.WriteLine(linea);
        for (int i = 0; i < g.transform.childCount; i++) Escribir(g.transform.GetChild(i).gameObject, nivel + 1);
    }

    static string Puntos(int cuenta, Func<int, Vector3> punto)
        => string.Concat(Enumerable.Range(0, cuenta).Select(i => " " + (Vector2)punto(i)));
}
