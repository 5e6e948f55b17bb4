/*
 * Checks the start menu and how scene 1 fits the screen, driving keys, buttons, the volume slider
 * and the screen size through console lines. Sounds and animator triggers are checked in the
 * printed output, language and volume in PlayerPrefs, and layout through RectTransform offsets,
 * scales, wall positions and the dust grid's cells per side.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1 to 5: the start menu, its language and volume, exit, and fitting the screen.
/// </summary>
public class PruebasMenu
{
    /// <summary>
    /// Reads a button's label from the TMP_Text on its first child.
    /// </summary>
    static string Texto(string boton) => Partida.Uno(boton).transform.GetChild(0).GetComponent<TMP_Text>().text;

    [Fact]
    public void EmpezarSuenaDesapareceYCargaLaZona()
    {
        Partida.Nueva();
        // Return starts the game like the Start button; the volume set first is the one printed
        // with the sound.
        string salida = Partida.Correr("set Volumen 0.4", "key Return", "frames 24");
        Assert.Contains("sound Menu: Empezar at volume 0.4", salida);
        foreach (string nombre in new[] { "Panel", "Start", "Exit", "Idioma" }) Assert.Contains($"animator {nombre}: Desaparecer", salida);
        // After 24 frames the menu is still active; 3 frames more and build index 1 is loaded.
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Partida.Correr("frames 3");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ElBotonStartTambienEmpieza()
    {
        Partida.Nueva();
        // With no prefs file the volume defaults to 0.75, the value printed with the sound.
        Assert.Contains("sound Menu: Empezar at volume 0.75", Partida.Correr("click Start", "frames 27"));
        Assert.Equal("ZonaBlanca", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ElIdiomaDelMenuCambiaSeGuardaYVuelve()
    {
        Partida.Nueva();
        Partida.Correr("click Idioma");
        Assert.Equal(new[] { "Empezar", "Salir", "ES" }, new[] { Texto("Start"), Texto("Exit"), Texto("Idioma") });
        Assert.Equal("ES", PlayerPrefs.GetString("Idioma"));
        // Reloading the menu keeps Spanish because it was saved.
        Partida.Correr("scene 0");
        Assert.Equal("Empezar", Texto("Start"));
        Partida.Correr("click Idioma");
        // A second click switches back to English.
        Assert.Equal(new[] { "Start", "Exit", "EN" }, new[] { Texto("Start"), Texto("Exit"), Texto("Idioma") });
    }

    [Fact]
    public void ElVolumenSeGuardaYEscalaCadaSonido()
    {
        Partida.Nueva();
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("Volumen"));
        Partida.Correr("set Volumen 0.4", "scene 1");
        Assert.Equal(0.4f, ScriptStatic.scripStatic.VolumenGeneral);
        // Placing sounds play at 0.8 of the general volume: 0.4 × 0.8 = 0.32, and later 0.5 × 0.8
        // = 0.4.
        Assert.Contains("sound Colocador: Colocador golpe at volume 0.32", Partida.Correr("click Pelota"));
        // The pause menu's slider updates both the live value and the saved one.
        Partida.Correr("key Escape", "frames 1", "set Volumen 0.5");
        Assert.Equal(0.5f, ScriptStatic.scripStatic.VolumenGeneral);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Volumen"));
        Assert.Contains("sound Colocador: Colocador golpe at volume 0.4", Partida.Correr("click Cuadrado"));
    }

    [Fact]
    public void SalirTerminaAlRatoAunqueEsteEnPausa()
    {
        Partida.Nueva();
        Assert.Contains("sound Menu: Salir", Partida.Correr("click Exit", "frames 14"));
        // Ejecutar returns true while the program still runs; two frames later exit has happened
        // and it returns false.
        Assert.True(Consola.Ejecutar(""));
        Partida.Correr("frames 2");
        Assert.False(Consola.Ejecutar(""));

        Partida.Nueva();
        Partida.Correr("scene 1", "key Escape", "frames 1");
        Assert.Equal(0f, Time.timeScale);
        // timeScale is 0 here, yet 16 frames are enough for exit to finish.
        Assert.Contains("sound MenuPausa: Salir", Partida.Correr("click Salir", "frames 16"));
        Assert.False(Consola.Ejecutar(""));
    }

    [Fact]
    public void ElMenuSeAjustaALaPantalla()
    {
        Partida.Nueva();
        var derecha = Partida.Componente<RectTransform>("BarraDerAr");
        var izquierda = Partida.Componente<RectTransform>("BarraIzqAb");
        Partida.Igual(new Vector2(1500, 0), derecha.offsetMin);
        Partida.Igual(new Vector2(-1500, 0), izquierda.offsetMax);
        Assert.Equal(1f, Partida.Uno("Panel").transform.localScale.x);
        // Portrait 720 by 1280: the bars change from a 1500 horizontal offset to a 1000 vertical
        // one, and the panel scales by 720 / 1080 in x and z.
        Partida.Correr("screen 720 1280", "frames 1");
        Partida.Igual(new Vector2(0, 1000), derecha.offsetMin);
        Partida.Igual(new Vector2(0, -1000), izquierda.offsetMax);
        Assert.Equal(720 / 1080f, Partida.Uno("Panel").transform.localScale.x, 4);
        Assert.Equal(720 / 1080f, Partida.Uno("Panel").transform.localScale.z, 4);
    }

    [Fact]
    public void LaZonaSeAjustaALaPantalla()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        ScriptStatic st = ScriptStatic.scripStatic;
        // The default 1920 by 1080 screen gives walls at ±5, a width of 10 and 50 cells per side.
        Assert.Equal(new[] { 5f, -5f, 5f, -5f }, new[] { st.ParedDer.transform.position.x, st.ParedIzq.transform.position.x, st.Techo.transform.position.y, st.Suelo.transform.position.y });
        Assert.Equal(10f, st.Ancho);
        Assert.Equal(50, st.colocarArena.PixelesPorLado);
        Partida.Igual(new Vector2(1500, 0), Partida.Componente<RectTransform>("BarraDerAr").offsetMin);
        Assert.Equal(0f, Partida.Uno("Botones").transform.eulerAngles.z);

        Partida.Nueva();
        // Portrait 1080 by 1920 narrows the half-width to 5 × 1080 / 1920 = 2.8125; the grid has
        // 28 cells per side and the button bar turns 90 degrees while the Pelota button stays
        // upright.
        Partida.Correr("screen 1080 1920", "scene 1");
        st = ScriptStatic.scripStatic;
        Assert.Equal(2.8125f, st.ParedDer.transform.position.x, 4);
        Assert.Equal(-2.8125f, st.Suelo.transform.position.y, 4);
        Assert.Equal(28, st.colocarArena.PixelesPorLado);
        Assert.Equal(90f, Partida.Uno("Botones").transform.eulerAngles.z, 3);
        Assert.Equal(0f, Partida.Uno("Pelota").transform.eulerAngles.z, 3);

        Partida.Nueva();
        // A square 1000 by 1000 screen keeps the walls at ±5.
        Partida.Correr("screen 1000 1000", "scene 1");
        st = ScriptStatic.scripStatic;
        Assert.Equal(new[] { 5f, -5f, 5f, -5f }, new[] { st.ParedDer.transform.position.x, st.ParedIzq.transform.position.x, st.Techo.transform.position.y, st.Suelo.transform.position.y });
    }
}
