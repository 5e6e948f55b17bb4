/*
 * Tests for saved progress, erasing it, the language setting and phone play. Each test starts a
 * fresh game with Partida.Nueva, passing the names to unlock beforehand, and drives it with
 * command strings through Partida.Correr. It then checks button interactability, PlayerPrefs
 * values, Time.timeScale and which objects are active. Secuencia and Teclas build the pause-menu
 * key code, and Deslizar builds the same kind of input as swipes.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 24 to 27: saved progress, erasing it, the game's language and phones.
/// </summary>
public class PruebasProgreso
{
    /// <summary>
    /// Eleven keys that are typed while the pause menu is open.
    /// </summary>
    static readonly string[] Secuencia = { "UpArrow", "UpArrow", "DownArrow", "DownArrow", "LeftArrow", "RightArrow", "LeftArrow", "RightArrow", "B", "A", "Return" };

    /// <summary>
    /// Each key becomes a "key" command followed by one frame, so { "B", "A" } yields "key B",
    /// "frames 1", "key A", "frames 1".
    /// </summary>
    static string[] Teclas(IEnumerable<string> teclas) => teclas.SelectMany(t => new[] { "key " + t, "frames 1" }).ToArray();

    /// <summary>
    /// Reads the interactable flag of the Button on the named object.
    /// </summary>
    static bool Interactivo(string boton) => Partida.Componente<Button>(boton).interactable;

    [Fact]
    public void LoGuardadoHabilitaLosBotonesAlMomentoYEnLaSiguienteVez()
    {
        Partida.Nueva("Rope", "BlackZone");
        Partida.Correr("scene 1");
        // Only Cuerda and ZonaNegra start enabled, matching the Rope and BlackZone unlocks.
        Assert.Equal(new[] { true, false, false, false, true }, new[] { "Cuerda", "Pin", "Agua", "Polvo", "ZonaNegra" }.Select(Interactivo));
        // The button enables right away, and true is stored as 1.
        ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Pin", true);
        Assert.Equal(1, PlayerPrefs.GetInt("Pin"));
        Assert.True(Interactivo("Pin"));
        // Pin is still enabled after clicking BorrarTodo and one frame.
        Partida.Correr("click BorrarTodo", "frames 1");
        Assert.True(Interactivo("Pin"));
    }

    [Fact]
    public void UnDesbloqueoSoloSeGuardaYRefrescaCuandoCambia()
    {
        Partida.Nueva("Rope");
        Partida.Correr("scene 1", "click Pistas");
        Assert.True(Interactivo("Pin"));
        // Saving Rope again leaves Pin as it was.
        ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Rope", true);
        Assert.True(Interactivo("Pin"));
        // Saving Dust disables Pin and enables Polvo.
        ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Dust", true);
        Assert.False(Interactivo("Pin"));
        Assert.True(Interactivo("Polvo"));
        ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Dust", false);
        // The default of 5 shows the key was written as 0, not left missing.
        Assert.Equal(0, PlayerPrefs.GetInt("Dust", 5));
    }

    [Fact]
    public void LaSecuenciaTraeElMateYReturnBorraElProgreso()
    {
        Partida.Nueva("Rope", "BallSize");
        Partida.Correr("scene 1", "key Escape", "frames 1");
        string salida = Partida.Correr(Teclas(Secuencia));
        // The sound line may come from either call, so both outputs are searched.
        Assert.Contains("sound SourceUniversal: MenuPausa golpe", Partida.Correr("frames 1") + salida);
        // 219 frames after the code the Mate is absent; by frame 222 it is present, while time
        // stays paused.
        Partida.Correr("frames 218");
        Assert.Null(Partida.Uno("Mate(Clone)"));
        Partida.Correr("frames 3");
        Assert.NotNull(Partida.Uno("Mate(Clone)"));
        Assert.Equal(0f, Time.timeScale);

        Partida.Correr("key Return", "frames 1");
        GameObject zona = Partida.Uno("ZonaBorrar");
        Assert.True(zona.activeSelf);
        // The first child of ZonaBorrar changes its active state within 51 frames.
        GameObject enter = zona.transform.GetChild(0).gameObject;
        bool antes = enter.activeSelf;
        Partida.Correr("frames 51");
        Assert.NotEqual(antes, enter.activeSelf);
        // A second Return hides the zone, sets Rope to 0 and disables Cuerda.
        Partida.Correr("key Return", "frames 1");
        Assert.False(zona.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Rope"));
        Assert.False(Interactivo("Cuerda"));
    }

    [Fact]
    public void UnaTeclaEquivocadaEmpiezaLaSecuenciaDeNuevo()
    {
        Partida.Nueva();
        Partida.Correr("scene 1", "key Escape", "frames 1");
        // The fourth key is wrong, and then keys from index 3 onward are typed, so SpawnMate stays
        // hidden.
        Partida.Correr(Teclas(new[] { "UpArrow", "UpArrow", "DownArrow", "UpArrow" }.Concat(Secuencia.Skip(3))));
        Partida.Correr("frames 1");
        Assert.False(Partida.Hijo(Partida.Uno("MenuPausa"), "SpawnMate").activeSelf);
        // The full code typed right afterwards still works.
        Partida.Correr(Teclas(Secuencia));
        Partida.Correr("frames 1");
        Assert.True(Partida.Hijo(Partida.Uno("MenuPausa"), "SpawnMate").activeSelf);
    }

    [Fact]
    public void BorrarYCancelarDesdeLosBotones()
    {
        Partida.Nueva("Pin");
        Partida.Correr("scene 1", "key Escape", "frames 1");
        Partida.Correr(Teclas(Secuencia));
        // Cancelar hides the zone and keeps Pin at 1, while Borrar below sets it to 0.
        Partida.Correr("frames 1", "key Return", "frames 1", "click Cancelar");
        Assert.False(Partida.Uno("ZonaBorrar").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Pin"));
        Partida.Correr(Teclas(Secuencia));
        Partida.Correr("frames 1", "key Return", "frames 1", "click Borrar");
        Assert.Equal(0, PlayerPrefs.GetInt("Pin"));
    }

    /// <summary>
    /// True only when the Español child is active and the Ingles child is not.
    /// </summary>
    static bool Espanol(GameObject padre) => Partida.Hijo(padre, "Español").activeSelf && !Partida.Hijo(padre, "Ingles").activeSelf;

    [Fact]
    public void ElIdiomaDelJuegoCambiaTodosLosTextos()
    {
        Partida.Nueva();
        // One click from a fresh game stores "ES".
        Partida.Correr("scene 1", "click Idioma");
        Assert.Equal("ES", PlayerPrefs.GetString("Idioma"));
        foreach (string pista in new[] { "PistaGeneral", "PistaBall", "PistaSquare", "PistaRope", "PistaPin", "PistaDust", "PistaLiquid", "PistaBlackZone" })
        {
            // Child 1 of every hint is shown and child 0 is hidden.
            Assert.True(Partida.Uno(pista).transform.GetChild(1).gameObject.activeSelf);
            Assert.False(Partida.Uno(pista).transform.GetChild(0).gameObject.activeSelf);
        }
        Assert.All(new[] { "Pelota", "Polvo", "Remover", "Propiedades", "ZonaTest", "Titulo", "Reanudar" }, n => Assert.True(Espanol(Partida.Uno(n))));
        Assert.True(Espanol(Partida.Uno("Consejos").transform.GetChild(3).gameObject));
        // A second click turns the Spanish layout off again.
        Partida.Correr("click Idioma");
        Assert.False(Espanol(Partida.Uno("Pelota")));
    }

    [Fact]
    public void UnIdiomaDesconocidoQuedaEnIngles()
    {
        Partida.Nueva();
        // Set before the scene loads, so the scene starts with "FR" stored.
        PlayerPrefs.SetString("Idioma", "FR");
        Partida.Correr("scene 1");
        Assert.True(Partida.Uno("PistaBall").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Partida.Uno("PistaBall").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Espanol(Partida.Uno("Pelota")));
        // A click from the unknown value stores "EN" and keeps the English layout.
        Partida.Correr("click Idioma");
        Assert.Equal("EN", PlayerPrefs.GetString("Idioma"));
        Assert.False(Espanol(Partida.Uno("Pelota")));
    }

    /// <summary>
    /// Touches at the start point, moves to the end point a frame later, then lifts; Deslizar(960,
    /// 300, 960, 600) moves y up by 300.
    /// </summary>
    static string[] Deslizar(float x0, float y0, float x1, float y1)
        => new[] { $"touch {x0} {y0}", "frames 1", $"touch {x1} {y1}", "frames 1", "lift", "frames 1" };

    [Fact]
    public void EnElTelefonoElDedoColocaYLosDeslicesAbrenElBorrado()
    {
        Partida.Nueva();
        // "handheld" comes before the scene so that setup sees a phone.
        Partida.Correr("handheld", "scene 1");
        Assert.True(Partida.Uno("BotonPausa").activeSelf);
        Assert.True(Partida.Uno("ConsejosCel").activeSelf);
        Assert.False(Partida.Uno("Consejos").activeSelf);
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToLandscapeLeft);
        // The colocador holds the phone version of the square hint.
        Assert.Same(Partida.Uno("PistaSquareCel"), ScriptStatic.scripStatic.colocador.PistaSquare);

        // Tapping at (1068, 540) places the ball at (1, 0, 0).
        Partida.Correr("click Pelota", "touch 1068 540", "frames 1", "lift", "frames 1", "click Pelota");
        Partida.Igual(new Vector3(1, 0, 0), Partida.Uno("Pelota(Clone)").transform.position);

        Partida.Correr("click BotonPausa");
        Assert.Equal(0f, Time.timeScale);
        var deslices = new List<string>();
        // Up and Dn move y between 300 and 600, and Lf and Rh move x between 960 and 600.
        foreach (string d in new[] { "Up", "Up", "Dn", "Dn", "Lf", "Rh", "Lf", "Rh" })
        {
            deslices.AddRange(d == "Up" ? Deslizar(960, 300, 960, 600) : d == "Dn" ? Deslizar(960, 600, 960, 300)
                : d == "Lf" ? Deslizar(960, 300, 600, 300) : Deslizar(600, 300, 960, 300));
        }
        Assert.Contains("sound SourceUniversal: MenuPausa golpe", Partida.Correr(deslices.ToArray()));
        Assert.True(Partida.Hijo(Partida.Uno("MenuPausa"), "SpawnMate").activeSelf);
        // One more right swipe opens ZonaBorrar.
        Partida.Correr(Deslizar(600, 300, 960, 300));
        Assert.True(Partida.Uno("ZonaBorrar").activeSelf);
    }
}
