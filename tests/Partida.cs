using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in and ScriptStatic are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example the way a person does: a fresh start, then typed command lines.
/// </summary>
static class Partida
{
    /// <summary>
    /// Starts the game on the menu with no prefs file; the saved values given are there already,
    /// as if an earlier run had saved them.
    /// </summary>
    public static void Nueva(params string[] desbloqueos)
    {
        Consola.Iniciar(null);
        foreach (string clave in desbloqueos) PlayerPrefs.SetInt(clave, 1);
    }

    /// <summary>
    /// Runs the lines and returns what they printed.
    /// </summary>
    public static string Correr(params string[] lineas)
    {
        TextWriter antes = Console.Out;
        var salida = new StringWriter();
        Console.SetOut(salida);
        try
        {
            foreach (string linea in lineas) Consola.Ejecutar(linea);
        }
        finally
        {
            Console.SetOut(antes);
        }
        return salida.ToString();
    }

    public static List<GameObject> Todos(string nombre) => EngineHost.Objects.Where(g => g.name == nombre).ToList();

    public static GameObject Uno(string nombre) => Todos(nombre).LastOrDefault();

    /// <summary>
    /// The command lines that point at a world position with the default screen and camera:
    /// screen (960, 540) is world (0, 0) and one world unit is 108 pixels.
    /// </summary>
    public static string Raton(float x, float y)
        => FormattableString.Invariant($"mouse {960 + x * 108} {540 + y * 108}");

    /// <summary>
    /// A click of button B (0 left, 1 right) at a world position: press for one frame, then let go.
    /// </summary>
    public static string[] Clic(float x, float y, int boton = 0)
        => new[] { Raton(x, y), $"hold {boton}", "frames 1", $"release {boton}", "frames 1" };

    /// <summary>
    /// Places one thing with a tool at a world position, then turns the tool off.
    /// </summary>
    public static string[] Colocar(string herramienta, float x, float y)
        => new[] { "click " + herramienta }.Concat(Clic(x, y)).Append("click " + herramienta).ToArray();

    /// <summary>
    /// Vectors equal as the engine compares them, within 1e-5.
    /// </summary>
    public static void Igual(Vector3 esperado, Vector3 real) => Assert.True(esperado == real, $"expected {esperado}, got {real}");

    public static GameObject Hijo(GameObject padre, string nombre)
    {
        for (int i = 0; i < padre.transform.childCount; i++)
        {
            if (padre.transform.GetChild(i).name == nombre) return padre.transform.GetChild(i).gameObject;
        }
        return null;
    }

    public static T Componente<T>(string nombre) => Uno(nombre).GetComponent<T>();
}
