/*
 * Checks the placing tools of scene 1 through buttons, the size slider and clicks: where an object
 * lands and at what scale, each tool's slider range, where nothing may be placed, the liquid strip
 * and how two equal strips cancel, removing objects and liquid, hint panels, the first-square tip,
 * pause and clearing all. The keys passed to Partida.Nueva decide which tool buttons exist and
 * which sliders can be moved. Liquid is tracked both as Agua objects and in
 * ScriptStatic.scripStatic.Aguas, and several tests check that the two agree.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 6 to 11: placing, liquid, removing, hints, pause and clearing all.
/// </summary>
public class PruebasColocar
{
    /// <summary>
    /// Read fresh on each use, because a scene load replaces the slider.
    /// </summary>
    static Slider Tamano => Partida.Componente<Slider>("Tamaño");

    [Fact]
    public void ColocaLaHerramientaElegidaDondeSeHaceClic()
    {
        Partida.Nueva("SquareSize");
        // SquareSize unlocks the square's slider, so size 2 gives a 2 by 2 scale.
        Partida.Correr("scene 1", "click Cuadrado", "set Tamaño 2");
        Partida.Correr(Partida.Clic(1, 2));
        GameObject cuadrado = Partida.Uno("Cuadrado(Clone)");
        Partida.Igual(new Vector3(1, 2, 0), cuadrado.transform.position);
        Partida.Igual(new Vector3(2, 2, 0), cuadrado.transform.localScale);

        Partida.Correr("click Pelota");
        Partida.Correr(Partida.Clic(-2, 0));
        Partida.Igual(new Vector3(-2, 0, 0), Partida.Uno("Pelota(Clone)").transform.position);
        Assert.Equal(2, Partida.Uno("Pelota(Clone)").transform.childCount);
    }

    [Fact]
    public void LosLimitesDelTamanoSiguenALaHerramientaYSeBloquean()
    {
        // Rope, Liquid and Dust make the Cuerda, Agua and Polvo buttons present.
        Partida.Nueva("Rope", "Liquid", "Dust");
        Partida.Correr("scene 1");
        (string boton, float min, float max, bool libre)[] casos =
        {
            ("Pelota", 0.5f, 5, false), ("Cuerda", 0.5f, 2.5f, false), ("Agua", 0.5f, 10, false), ("Polvo", 1, 10, true),
        };
        // No size key is saved for Pelota, Cuerda or Agua, so their sliders are locked, while
        // Polvo's is interactable without one.
        foreach (var caso in casos)
        {
            Partida.Correr("click " + caso.boton);
            Assert.Equal((caso.min, caso.max, caso.libre), (Tamano.minValue, Tamano.maxValue, Tamano.interactable));
        }
        // The console will not set a locked slider and reports it as missing, and the value stays
        // at 1.
        Assert.Contains("no slider or dropdown Tamaño", Partida.Correr("click Pelota", "set Tamaño 3"));
        Assert.Equal(1f, Tamano.value);
    }

    [Fact]
    public void FueraDeLasParedesBloqueadoOApagadoNoSeColocaNada()
    {
        Partida.Nueva();
        Partida.Correr("scene 1", "click Pelota");
        // (-6, 0) is left of the wall and (0, 5.5) is above the ceiling.
        Partida.Correr(Partida.Clic(-6, 0));
        Partida.Correr(Partida.Clic(0, 5.5f));
        Assert.Null(Partida.Uno("Pelota(Clone)"));
        // Without the Rope key the Cuerda button does not exist.
        Assert.Contains("no button Cuerda to click", Partida.Correr("click Cuerda"));
        // A second click on Pelota turns the tool off, so a click at the centre then places
        // nothing.
        Partida.Correr("click Pelota");
        Partida.Correr(Partida.Clic(0, 0));
        Assert.Null(Partida.Uno("Pelota(Clone)"));
    }

    [Fact]
    public void ElLiquidoLlenaUnaFranjaSobreElSueloYDosIgualesSeAnulan()
    {
        Partida.Nueva("Liquid", "LiquidSize");
        Partida.Correr("scene 1", "click Agua", "set Tamaño 2");
        // Clicked at height 3, the strip is still expected on the floor: centre y -4 with height 2
        // spans -5 to -3, across the full width of 10.
        Partida.Correr(Partida.Clic(0, 3));
        Partida.Correr("frames 2");
        GameObject agua = Partida.Uno("Agua");
        Partida.Igual(new Vector3(0, -4, 0), agua.transform.position);
        Partida.Igual(new Vector3(10, 2, 0), agua.transform.localScale);
        Assert.Equal(11, agua.transform.childCount);
        // Child 1, the first after the shape holder, sits at the top-left corner (-5, -3).
        Partida.Igual(new Vector3(-5, -3, 0), agua.transform.GetChild(1).position);
        var spline = agua.transform.GetChild(0).GetComponent<UnityEngine.U2D.SpriteShapeController>().spline;
        // The closed shape has 12 points, the first at the bottom-right corner (5, -5).
        Assert.Equal(12, spline.GetPointCount());
        Partida.Igual(new Vector3(5, -5, 0), spline.GetPosition(0));
        Assert.Single(ScriptStatic.scripStatic.Aguas);

        // Off and on again, then the same size 2, so the second strip equals the first.
        Partida.Correr("click Agua", "click Agua", "set Tamaño 2");
        Partida.Correr(Partida.Clic(0, 3));
        Partida.Correr("frames 2");
        Assert.Empty(ScriptStatic.scripStatic.Aguas);
        Assert.DoesNotContain(EngineHost.Objects, g => g.name == "Agua" && g.GetComponent<SpriteShapeAgua>() != null);
    }

    [Fact]
    public void QuitarSeLlevaLaRaizYElLiquidoPorSusPuntos()
    {
        Partida.Nueva("Liquid");
        // Rope is not unlocked here, so this click finds no button and has no effect.
        Partida.Correr("scene 1", "click Cuerda");
        Partida.Correr("click Pelota");
        Partida.Correr(Partida.Clic(0, 0));
        Partida.Correr(Partida.Clic(2, 2));
        // A right click on a ball with Pelota selected is expected to take away one of the two
        // balls.
        Partida.Correr(Partida.Clic(0, 0, 1));
        Assert.Single(Partida.Todos("Pelota(Clone)"));

        Partida.Correr("click Agua");
        Partida.Correr(Partida.Clic(0, 0));
        // Remover is chosen only after two frames, so the strip is built before anything is
        // removed.
        Partida.Correr("frames 2", "click Remover");
        Partida.Correr(Partida.Clic(2, 2));
        Assert.Empty(Partida.Todos("Pelota(Clone)"));
        // The click at (0.56, -4.3) hits the liquid; removing it must also clear its list entry
        // and its point objects.
        Partida.Correr(Partida.Clic(0.56f, -4.3f));
        Assert.Empty(ScriptStatic.scripStatic.Aguas);
        Assert.Empty(Partida.Todos("Punto: 5"));
    }

    [Fact]
    public void LasPistasMuestranElPanelDeCadaBotonEnSuIdioma()
    {
        Partida.Nueva();
        // The language is saved before the scene loads, so panel texts come up in ES.
        PlayerPrefs.SetString("Idioma", "ES");
        // Hint mode makes Cuerda clickable even though Rope is not unlocked.
        Partida.Correr("scene 1", "click Pistas");
        Assert.True(Partida.Componente<Button>("Cuerda").interactable);
        Partida.Correr("click Cuerda");
        GameObject pista = Partida.Uno("PistaRope");
        Assert.True(pista.activeSelf);
        // Of the panel's two children the second is shown for ES and the first hidden.
        Assert.Equal(new[] { false, true }, new[] { pista.transform.GetChild(0).gameObject.activeSelf, pista.transform.GetChild(1).gameObject.activeSelf });
        // Opening a panel ends hint mode and locks the clicked button while the panel shows.
        Assert.False(ScriptStatic.scripStatic.colocador.hints);
        Assert.False(Partida.Componente<Button>("Cuerda").interactable);

        Partida.Correr("click Pistas");
        // With hint mode on again, a click in the play area shows the general panel and hides the
        // rope panel.
        Partida.Correr(Partida.Clic(0, 0));
        Assert.True(Partida.Uno("PistaGeneral").activeSelf);
        Assert.False(pista.activeSelf);
        // Ayuda then AyudaZona swaps the general panel for the zone panel.
        Partida.Correr("click Ayuda", "click AyudaZona");
        Assert.False(Partida.Uno("PistaGeneral").activeSelf);
        Assert.True(Partida.Uno("PistaBlackZone").activeSelf);
    }

    [Fact]
    public void ElPrimerCuadradoMuestraSuConsejoUnaVez()
    {
        Partida.Nueva();
        string salida = Partida.Correr("scene 1", "click Cuadrado");
        // The first selection of the square triggers the Recalcar animation and shows the second
        // child of Consejos.
        Assert.Contains("animator Consejos: Recalcar", salida);
        Assert.True(Partida.Uno("Consejos").transform.GetChild(1).gameObject.activeSelf);
        // Turning the tool off and on again does not trigger the tip a second time.
        Assert.DoesNotContain("Recalcar", Partida.Correr("click Cuadrado", "click Cuadrado"));
    }

    [Fact]
    public void EscapePausaYReanuda()
    {
        Partida.Nueva();
        // Each key is followed by one frame before its effect is checked.
        Partida.Correr("scene 1", "key Escape", "frames 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Partida.Uno("MenuPausa").activeSelf);
        Partida.Correr("key Escape", "frames 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Partida.Uno("MenuPausa").activeSelf);
        // Reanudar leaves the game in the same state as a second Escape.
        Partida.Correr("key Escape", "frames 1", "click Reanudar");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Partida.Uno("MenuPausa").activeSelf);

        Partida.Nueva("Dust");
        // A short paint at the centre, run once while paused and once after.
        string[] pintar = { Partida.Raton(0, 0), "hold 0", "frames 2", "release 0", "frames 1" };
        // Paused with Pelota selected: the ball click and the paint must both do nothing while
        // timeScale is 0.
        Partida.Correr("scene 1", "click Pelota", "key Escape", "frames 1");
        Partida.Correr(Partida.Clic(0, 0));
        Partida.Correr("click Polvo");
        Partida.Correr(pintar);
        Assert.Empty(Partida.Todos("Pelota(Clone)"));
        // 1275 is the centre cell, so no grain there means the paint was blocked.
        Assert.Empty(Partida.Todos("1275"));
        Partida.Correr("key Escape", "frames 1");
        Partida.Correr(pintar);
        // After unpausing, the same strokes paint the centre grain.
        Assert.Single(Partida.Todos("1275"));
    }

    [Fact]
    public void BorrarTodoRecargaLaEscenaSinLoColocadoNiLosLiquidos()
    {
        Partida.Nueva("Liquid");
        Partida.Correr("scene 1", "click Agua");
        Partida.Correr(Partida.Clic(0, 0));
        Partida.Correr("frames 2", "click Pelota");
        Partida.Correr(Partida.Clic(0, 2));
        Assert.Single(ScriptStatic.scripStatic.Aguas);
        // The two frames let the scene reload finish before the checks.
        Partida.Correr("click BorrarTodo", "frames 2");
        Assert.Empty(Partida.Todos("Pelota(Clone)"));
        Assert.DoesNotContain(Partida.Todos("Agua"), g => g.GetComponent<SpriteShapeAgua>() != null);
        Assert.Empty(ScriptStatic.scripStatic.Aguas);
        // The reload must leave exactly one ScriptStatic.
        Assert.Single(Partida.Todos("ScriptStatic"));
    }
}
