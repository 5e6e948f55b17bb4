/*
 * Checks how placed objects in scene 1 behave under the pointer and physics: dragging through a
 * grip object, carrying dust grains, attaching ropes and pins with the right button, balls that
 * merge, split or turn to dust, squares that flatten, join or become rope and liquid, water that
 * changes gravity scale, and the growing ball that leads to the dark zone. Most tests place
 * objects with Partida.Colocar, give a speed with the console's push command, then run frames
 * until the physics has acted. Unlocks are checked as PlayerPrefs keys set to 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 15 to 23: dragging, grips and joins, balls, squares, pins, ropes, water and the dark zone.
/// </summary>
public class PruebasObjetos
{
    static GameObject Uno(string nombre) => Partida.Uno(nombre);

    /// <summary>
    /// Every Joint2D on the last object of that name, whether connected or not.
    /// </summary>
    static Joint2D[] Juntas(string nombre) => Uno(nombre).GetComponents<Joint2D>();

    [Fact]
    public void ArrastrarUnaPelotaConUnPuntoDeAgarreQueSigueAlPuntero()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", 0, 0));
        // 0.33 units right of centre is still on the ball; the press makes an Agarre hinged to a
        // body named Hueso.
        Partida.Correr(Partida.Raton(0.33f, 0), "hold 0", "frames 2");
        GameObject agarre = Uno("Agarre(Clone)");
        Assert.Equal("Hueso", agarre.GetComponent<HingeJoint2D>().connectedBody?.name);
        // RomperAgarreAire is absent on a body grip; the rope test below expects it on a grip that
        // hangs a rope end.
        Assert.Null(agarre.GetComponent<RomperAgarreAire>());
        Partida.Correr(Partida.Raton(0.1f, 0), "frames 2");
        Partida.Igual(new Vector3(0.1f, 0, 0), agarre.transform.position);
        // The pointer goes to x 8, past the wall at 5, and the grip is expected to stop at 5.
        Partida.Correr(Partida.Raton(8, 0), "frames 1");
        Assert.Equal(5f, agarre.transform.position.x, 3);
        Partida.Correr("release 0", "frames 1");
        // Releasing removes the grip.
        Assert.Null(Uno("Agarre(Clone)"));
    }

    [Fact]
    public void ConPolvoOQuitarNoSeAgarraNada()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", 0, 0));
        // With Polvo selected the press paints instead of grabbing.
        Partida.Correr("click Polvo", Partida.Raton(0, 0), "hold 0", "frames 2", "release 0", "frames 1", "click Polvo");
        Assert.Null(Uno("Agarre(Clone)"));
    }

    [Fact]
    public void UnGranoSeLlevaComoCopiaYCaeEnLaCeldaLibre()
    {
        Partida.Nueva("Dust");
        // Paints one grain in cell 25 on the floor (row 0, column 25).
        Partida.Correr("scene 1", "click Polvo", Partida.Raton(0.05f, -4.95f), "hold 0", "frames 2", "release 0", "frames 1", "click Polvo");
        GameObject grano = Uno("25");
        // Holding over the grain makes a Pixel Temporal copy with falling turned off, and the
        // original fades to 0.7 alpha.
        Partida.Correr("hold 0", "frames 2");
        Assert.Equal(0.7f, grano.GetComponent<SpriteRenderer>().color.a, 4);
        Assert.False(Uno("Pixel Temporal").GetComponent<ArenaCaida>().enabled);
        // Releasing in place deletes the copy and restores full alpha.
        Partida.Correr("release 0", "frames 1");
        Assert.Null(Uno("Pixel Temporal"));
        Assert.Equal(1f, grano.GetComponent<SpriteRenderer>().color.a);

        // Dropped at (1.05, 0.05), the old grain is destroyed and cell 1280 (row 25, column
        // floor(6.05 / 0.2) = 30) holds the new grain at its centre (1.1, 0.1).
        Partida.Correr("hold 0", "frames 2", Partida.Raton(1.05f, 0.05f), "frames 2", "release 0", "frames 1");
        Assert.True(grano == null);
        Partida.Igual(new Vector3(1.1f, 0.1f, 0), Uno("1280").transform.position);
    }

    [Fact]
    public void ClicDerechoConUnaCuerdaLaUneAlCuerpoOLaDejaColgando()
    {
        Partida.Nueva("Rope");
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", 2, 2));
        Partida.Correr(Partida.Colocar("Cuerda", 0, 0));
        // Grab the rope at its placed point, drag it to the ball at (2, 2) and right click while
        // holding: bone_1 gets one joint to Hueso and an AlRomper.
        Partida.Correr(Partida.Raton(0, 0), "hold 0", "frames 2", Partida.Raton(2, 2), "frames 1", "hold 1", "frames 1", "release 1", "release 0", "frames 1");
        Assert.Equal("Hueso", Juntas("bone_1").Single().connectedBody?.name);
        Assert.NotNull(Uno("bone_1").GetComponent<AlRomper>());

        // After 60 frames a right click at (0, 0) detaches bone_1 and drops AlRomper, while bone_2
        // keeps its joints.
        Partida.Correr("frames 60", Partida.Raton(0, 0), "hold 1", "frames 1", "release 1", "frames 1");
        Assert.Empty(Juntas("bone_1"));
        Assert.Null(Uno("bone_1").GetComponent<AlRomper>());
        Assert.NotEmpty(Juntas("bone_2"));

        // Grabbing bone_1 and right clicking with no body there hangs the grip on bone_1, with
        // RomperAgarreAire added.
        Partida.Correr(Partida.Raton(0, 0), "hold 0", "frames 2", "hold 1", "frames 1", "release 1", "release 0", "frames 1");
        GameObject agarre = Uno("Agarre(Clone)");
        Assert.Same(Uno("bone_1").GetComponent<Rigidbody2D>(), agarre.GetComponent<HingeJoint2D>().connectedBody);
        Assert.NotNull(agarre.GetComponent<RomperAgarreAire>());
        // A right click at once leaves the grip in place; after 25 more frames one removes it.
        Partida.Correr("hold 1", "frames 1", "release 1", "frames 1");
        Assert.NotNull(Uno("Agarre(Clone)"));
        Partida.Correr("frames 25", "hold 1", "frames 1", "release 1", "frames 1");
        Assert.Null(Uno("Agarre(Clone)"));
    }

    [Fact]
    public void DosPelotasRapidasSeFundenEnUnaMasGrande()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", -2, 0));
        Partida.Correr(Partida.Colocar("Pelota", 2, 0));
        // After 30 frames of rest, Centro gets speed -30 in x; the collision leaves one ball of
        // scale 1.5 and unlocks BallSize.
        Partida.Correr("frames 30", "push Centro -30 0", "frames 12");
        GameObject pelota = Partida.Todos("Pelota(Clone)").Single();
        Assert.Equal(1.5f, pelota.transform.localScale.x, 4);
        Assert.Equal(1, PlayerPrefs.GetInt("BallSize"));
    }

    [Fact]
    public void LaEscalaFundidaEsLaMayorMasLaMitadDeLaMenor()
    {
        Partida.Nueva("BallSize");
        Partida.Correr("scene 1", "click Pelota", "set Tamaño 0.6");
        Partida.Correr(Partida.Clic(-2, 0));
        Partida.Correr("click Pelota", "click Pelota");
        Partida.Correr(Partida.Clic(2, 0));
        Partida.Correr("click Pelota", "frames 30", "push Centro -30 0", "frames 12");
        // Scales 1 and 0.6 merge to 1 + 0.6 / 2 = 1.3, just as 1 and 1 give 1.5 above.
        Assert.Equal(1.3f, Partida.Todos("Pelota(Clone)").Single().transform.localScale.x, 4);
    }

    [Fact]
    public void UnGolpeFuerteContraLaParedParteLaPelotaEnDos()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", 3, 0));
        // Speed 40 into the wall at 5 leaves one ball; the second ball at 60 splits.
        Partida.Correr("frames 30", "push Centro 40 0", "frames 6");
        Assert.Single(Partida.Todos("Pelota(Clone)"));
        Partida.Correr(Partida.Colocar("Pelota", 3, 0));
        Partida.Correr("frames 30", "push Centro 60 0", "frames 4");
        var piezas = Partida.Todos("Pelota(Clone)").Where(p => p.transform.localScale.x < 1).ToList();
        Assert.Equal(2, piezas.Count);
        // Each piece has scale 2/3 and speed -60, the reverse of the push.
        Assert.All(piezas, p => Assert.Equal(2 / 3f, p.transform.localScale.x, 4));
        Assert.All(piezas, p => Assert.Equal(-60f, p.GetComponent<Rigidbody2D>().velocity.x, 3));

        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", -4.6f, 0));
        // A vertical hit, up and then down, also gives two pieces of 2/3.
        Partida.Correr("frames 30", "push Centro 0 60", "frames 4", "push Centro 0 -60", "frames 1");
        Assert.Equal(new[] { 2 / 3f, 2 / 3f }, Partida.Todos("Pelota(Clone)").Select(p => p.transform.localScale.x));
    }

    [Fact]
    public void UnaPelotaChicaSeHacePolvoBajoUnaCeldaYMedia()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", 3, 0));
        Uno("Pelota(Clone)").transform.localScale = new Vector3(0.46f, 0.46f, 1);
        // At scale 0.46 the hit still gives two balls and Dust stays locked.
        Partida.Correr("frames 30", "push Centro 70 0", "frames 3");
        Assert.Equal(2, Partida.Todos("Pelota(Clone)").Count);
        Assert.Equal(0, PlayerPrefs.GetInt("Dust"));

        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", 3, 0));
        Uno("Pelota(Clone)").transform.localScale = new Vector3(0.45f, 0.45f, 1);
        // At 0.45 the ball turns to dust: no ball is left, Dust unlocks and the grid holds two
        // grains.
        Partida.Correr("frames 30", "push Centro 70 0", "frames 5");
        Assert.Empty(Partida.Todos("Pelota(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("Dust"));
        GameObject arena = Partida.Todos("Arena").Single(g => g.GetComponent<AdministrarArena>() != null);
        Assert.Equal(2, arena.transform.childCount);
    }

    [Fact]
    public void TresGolpesAplananElCuadradoYLoCambianPorUnaCuerda()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Cuadrado", 0, 0));
        GameObject cuadrado = Uno("Cuadrado(Clone)");
        (float vx, float x, float y)[] etapas = { (100, 0.8f, 1.5f), (-100, 0.5f, 1.995f), (100, 0, 0) };
        // Each stage rests 50 frames, then pushes at 100 along x: the first flattens the square to
        // 0.8 by 1.5, the second to 0.5 by 1.995, and the third replaces it.
        foreach (var etapa in etapas)
        {
            Partida.Correr("frames 50", $"push Cuadrado(Clone) {etapa.vx} 0", "frames 10");
            // A destroyed square compares equal to null, which ends the loop at the third stage.
            if (cuadrado == null) break;
            // Zeroing the speed stops the square before its scale is read.
            Partida.Correr("push Cuadrado(Clone) 0 0");
            Assert.Equal(etapa.x, cuadrado.transform.localScale.x, 3);
            Assert.Equal(etapa.y, cuadrado.transform.localScale.y, 3);
        }
        Assert.True(cuadrado == null);
        // The rope that replaces it has scale 1 and unlocks Rope.
        Partida.Igual(new Vector3(1, 1, 0), Uno("Cuerda(Clone)").transform.localScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Rope"));
    }

    [Fact]
    public void UnGolpeLentoNoAplana()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Cuadrado", 0, 0));
        // Speed 60 is too slow to flatten.
        Partida.Correr("frames 50", "push Cuadrado(Clone) 60 0", "frames 10");
        Partida.Igual(new Vector3(1, 1, 0), Uno("Cuadrado(Clone)").transform.localScale);

        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Cuadrado", 4, 0));
        Partida.Correr("frames 50", "push Cuadrado(Clone) 100 0", "frames 1");
        // The wall stops the square, which then rests against it past the one-second cooldown.
        for (int i = 0; i < 8; i++) Partida.Correr("push Cuadrado(Clone) 0 0", "frames 1");
        Partida.Correr("frames 60");
        // One hit at 100 against the wall flattens the square once, to 0.8 by 1.5.
        Partida.Igual(new Vector3(0.8f, 1.5f, 0), Uno("Cuadrado(Clone)").transform.localScale);
    }

    /// <summary>
    /// The 30 frames after the right click let each join finish before the next step.
    /// </summary>
    static string[] ClicDerecho(float x, float y) => new[] { Partida.Raton(x, y), "hold 1", "frames 1", "release 1", "frames 30" };

    [Fact]
    public void ClicDerechoUneCuadradosIgualesYLosSepara()
    {
        Partida.Nueva("SquareSize");
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Cuadrado", 0, 0));
        Partida.Correr(Partida.Colocar("Cuadrado", 1, 0));
        Partida.Correr("click Cuadrado", "set Tamaño 2");
        Partida.Correr(Partida.Clic(-2, 0));
        Partida.Correr("click Cuadrado");
        // Right clicking the 2 by 2 square joins nothing, since no square of its size is beside
        // it.
        Partida.Correr(ClicDerecho(-2, 0));
        Assert.Empty(Partida.Todos("PadreCuadrado"));

        // Right clicking the square at (1, 0) joins it with the equal one at (0, 0) under a new
        // PadreCuadrado, and the second square gets the FixedJoint2D.
        Partida.Correr(ClicDerecho(1, 0));
        GameObject padre = Uno("PadreCuadrado");
        Assert.Equal(2, padre.transform.childCount);
        Assert.NotNull(padre.GetComponent<CuadradoPadreMecanicas>());
        Assert.NotNull(Partida.Todos("Cuadrado(Clone)")[1].GetComponent<FixedJoint2D>());

        // Right clicking again splits them; the parent is destroyed and both squares end with no
        // parent.
        Partida.Correr(ClicDerecho(1, 0));
        Partida.Correr("frames 2");
        Assert.True(padre == null);
        Assert.All(Partida.Todos("Cuadrado(Clone)"), c => Assert.Null(c.transform.parent));
    }

    [Fact]
    public void UnBloqueDeDosPorDosSeHaceUnCuadradoDobleYUnaFilaLlenaSeHaceLiquido()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        foreach (var (x, y) in new[] { (-3f, 0f), (-2f, 0f), (-3f, 1f), (-2f, 1f) }) Partida.Correr(Partida.Colocar("Cuadrado", x, y));
        // Three right clicks gather the 2 by 2 block, which becomes one square of scale 2 at the
        // block's centre (-2.5, 0.5) and unlocks SquareSize.
        foreach (var (x, y) in new[] { (-2f, 0f), (-3f, 1f), (-2f, 1f) }) Partida.Correr(ClicDerecho(x, y));
        GameObject grande = Partida.Todos("Cuadrado(Clone)").Single();
        Partida.Igual(new Vector3(2, 2, 0), grande.transform.localScale);
        Partida.Igual(new Vector3(-2.5f, 0.5f, 0), grande.transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("SquareSize"));

        Partida.Nueva();
        Partida.Correr("scene 1");
        // Ten squares from x -4.5 to 4.5 fill the floor row of the 10-unit zone; joining all ten
        // turns them into one liquid, unlocking Liquid but not LiquidSize.
        for (int i = 0; i < 10; i++) Partida.Correr(Partida.Colocar("Cuadrado", -4.5f + i, -4.5f));
        for (int i = 1; i < 10; i++) Partida.Correr(ClicDerecho(-4.5f + i, -4.5f));
        Partida.Correr("frames 30");
        Assert.Empty(Partida.Todos("Cuadrado(Clone)"));
        Assert.Single(ScriptStatic.scripStatic.Aguas);
        Assert.Equal(1f, ScriptStatic.scripStatic.Aguas[0].Item2);
        Assert.Equal(1, PlayerPrefs.GetInt("Liquid"));
        Assert.Equal(0, PlayerPrefs.GetInt("LiquidSize"));
    }

    [Fact]
    public void UnAlfilerSeClavaAlCuerpoOAlMundoYSeDesclava()
    {
        Partida.Nueva("Pin");
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pin", 0, 0));
        // Holding and then right clicking the pin fastens it to the world: one joint with no
        // connected body, and a sound.
        string salida = Partida.Correr("hold 0", "frames 2", "hold 1", "frames 1", "release 1", "frames 1", "release 0", "frames 2");
        Assert.Contains("sound SourceUniversal: Pin especial", salida);
        Assert.Null(Juntas("Pin(Clone)").Single().connectedBody);
        // After 30 frames a right click removes the pin's joints.
        Partida.Correr("frames 30", "hold 1", "frames 1", "release 1", "frames 1");
        Assert.Empty(Juntas("Pin(Clone)"));

        Partida.Correr(Partida.Colocar("Cuadrado", 1, 0));
        // Drag the pin onto the square at (1, 0) and right click: joint 0 connects to the square,
        // and the pin has two joints.
        Partida.Correr(Partida.Raton(0, 0), "hold 0", "frames 2", Partida.Raton(1, 0), "frames 2", "hold 1", "frames 1", "release 1", "frames 1", "release 0", "frames 2");
        Assert.Same(Uno("Cuadrado(Clone)").GetComponent<Rigidbody2D>(), Juntas("Pin(Clone)")[0].connectedBody);
        Assert.Equal(2, Juntas("Pin(Clone)").Length);
        // Pushing the pin at 10 plays its hit sound.
        Assert.Contains("sound Pin(Clone): Pin golpe", Partida.Correr("push Pin(Clone) 10 0", "frames 3"));
    }

    [Fact]
    public void UnaCuerdaEstiradaSeRompeEnAlfileres()
    {
        Partida.Nueva("Rope", "RopeSize");
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Cuerda", -4, 0));
        // bone_6 is pulled right at 5: the rope holds for 40 frames and breaks before 80 into six
        // pins, unlocking Pin but not PinSize.
        Partida.Correr("push bone_6 5 0", "frames 40");
        Assert.NotNull(Uno("Cuerda(Clone)"));
        Partida.Correr("frames 40");
        Assert.Null(Uno("Cuerda(Clone)"));
        Assert.Equal(6, Partida.Todos("Pin(Clone)").Count);
        Assert.Equal(1, PlayerPrefs.GetInt("Pin"));
        Assert.Equal(0, PlayerPrefs.GetInt("PinSize"));

        Partida.Correr("click Cuerda", "set Tamaño 2");
        Partida.Correr(Partida.Clic(-4, 3));
        // Placing a size 2 rope leaves RopeSize at 1.
        Partida.Correr("click Cuerda", "frames 2");
        Assert.Equal(1, PlayerPrefs.GetInt("RopeSize"));
    }

    [Fact]
    public void ElAguaCambiaLaGravedadPorLaMasaYLaDevuelve()
    {
        Partida.Nueva("Liquid", "LiquidSize");
        Partida.Correr("scene 1", "click Agua", "set Tamaño 3");
        // Output is gathered from here on, so the check below can find any printed exception.
        string salida = Partida.Correr(Partida.Clic(0, 0));
        salida += Partida.Correr("click Agua", "frames 2");
        Partida.Correr(Partida.Colocar("Cuadrado", 0, 2));
        Rigidbody2D cuerpo = Uno("Cuadrado(Clone)").GetComponent<Rigidbody2D>();
        // Pushed down at 20 into the size 3 strip, a body of mass 1 gets gravity scale -0.75, a
        // splash sound plays and a surface point, Punto: 4 or 5, moves down.
        salida += Partida.Correr("push Cuadrado(Clone) 0 -20", "frames 12", "push Cuadrado(Clone) 0 0");
        Assert.DoesNotContain("Exception", salida);
        Assert.Equal(-0.75f, cuerpo.gravityScale, 4);
        Assert.Contains("sound AguaSpriteShape(Clone): AguaSpriteShape golpe", salida);
        Assert.Contains(Partida.Todos("Punto: 4").Concat(Partida.Todos("Punto: 5")), p => p.GetComponent<Rigidbody2D>().velocity.y < 0);
        // Leaving upward restores gravity scale 1.
        Partida.Correr("push Cuadrado(Clone) 0 20", "frames 12");
        Assert.Equal(1f, cuerpo.gravityScale, 4);

        cuerpo.mass = 20;
        Partida.Correr("push Cuadrado(Clone) 0 -20", "frames 12", "push Cuadrado(Clone) 0 0");
        // With mass 20 the scale inside becomes 0.5 instead.
        Assert.Equal(0.5f, cuerpo.gravityScale, 4);
        Partida.Correr("push Cuadrado(Clone) 0 20", "frames 12");
        Assert.Equal(1f, cuerpo.gravityScale, 4);

        // A body with two colliders enters once: its speed is halved once.
        cuerpo.mass = 1;
        cuerpo.gameObject.AddComponent<CircleCollider2D>();
        Partida.Correr("push Cuadrado(Clone) 0 -20", "frames 12");
        // -20 halved once is -10; halving twice would give -5.
        Assert.Equal(-10f, cuerpo.velocity.y, 3);
    }

    [Fact]
    public void LaArenaEnElAguaSubeYAlSalirVuelveACaer()
    {
        Partida.Nueva("Liquid", "LiquidSize", "Dust");
        Partida.Correr("scene 1", "click Agua", "set Tamaño 3");
        Partida.Correr(Partida.Clic(0, 0));
        Partida.Correr("click Agua", "frames 2");
        // Paints a grain at cell 1275, inside the strip.
        Partida.Correr("click Polvo", Partida.Raton(0.05f, 0.05f), "hold 0", "frames 2", "release 0", "frames 1", "click Polvo");
        ArenaCaida grano = Uno("1275").GetComponent<ArenaCaida>();
        int paso = 0;
        while (grano.Invertidor != -1 && paso++ < 300) Partida.Correr("frames 1");
        Assert.Equal(-1, grano.Invertidor);
        // When it turns, its height is checked between -3.2 and -1.6.
        Assert.InRange(grano.transform.position.y, -3.2f, -1.6f);
        while (grano.Invertidor == -1 && paso++ < 600) Partida.Correr("frames 1");
        Assert.Equal(1, grano.Invertidor);
    }

    [Fact]
    public void UnaPelotaEnormeTraeLaPelotaQueCreceYCambiaDeZona()
    {
        Partida.Nueva();
        Partida.Correr("scene 1");
        Partida.Correr(Partida.Colocar("Pelota", 0, 0));
        Partida.Correr("frames 2");
        GameObject pelota = Uno("Pelota(Clone)");
        pelota.transform.localScale = new Vector3(10.4f, 10.4f, 1);
        Partida.Correr("frames 2");
        // At scale 10.4 no growing ball appears.
        Assert.Null(Uno("PelotaQSeAgranda(Clone)"));
        pelota.transform.localScale = new Vector3(10.5f, 10.5f, 1);
        Partida.Correr("frames 2");
        // At 10.5 one is made as a child of the ball.
        Assert.Same(pelota.transform, Uno("PelotaQSeAgranda(Clone)").transform.parent);
        // BlackZone unlocks and the ZonaNegra button becomes usable; 60 frames later the dark zone
        // is active with gravity -1.
        Assert.Equal(1, PlayerPrefs.GetInt("BlackZone"));
        Assert.True(Partida.Componente<UnityEngine.UI.Button>("ZonaNegra").interactable);
        Partida.Correr("frames 60");
        Assert.Equal("ZonaNegra", SceneManager.GetActiveScene().name);
        Assert.Equal(-1f, Physics2D.gravity.y);
    }

    [Fact]
    public void LosBotonesDeZonaLlevanDeUnaZonaALaOtra()
    {
        Partida.Nueva("BlackZone");
        // Clicking ZonaBlanca first does not stop the switch to ZonaNegra and gravity -1.
        Partida.Correr("scene 1", "click ZonaBlanca", "click ZonaNegra", "frames 60");
        Assert.Equal("ZonaNegra", SceneManager.GetActiveScene().name);
        Assert.Equal(-1f, Physics2D.gravity.y);
        Partida.Correr("click ZonaNegra", "frames 5");
        // ZonaNegra clicked in the dark zone does not bring the growing ball.
        Assert.Null(Uno("PelotaQSeAgranda(Clone)"));
        Partida.Correr("click ZonaBlanca", "frames 60");
        Assert.Equal("ZonaBlanca", SceneManager.GetActiveScene().name);
        // Back in ZonaBlanca gravity is -9.81 again.
        Assert.Equal(-9.81f, Physics2D.gravity.y, 3);
    }
}
