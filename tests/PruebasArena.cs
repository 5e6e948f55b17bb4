/*
 * Checks the dust grid of scene 1 through typed command lines: painting grains with the Polvo
 * tool, erasing them with the right button, grains falling, sliding diagonally, stopping at the
 * edges and being pushed by a falling square. Grains are children of the Arena object that carries
 * AdministrarArena, each named by its cell index, and Granos reads those names back. The
 * assertions rest on a 50 by 50 grid of 0.2-unit cells over the square from -5 to 5, so a cell's
 * index is row times 50 plus column, counted from the lower left.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12 to 14: painting sand, falling sand and pushed sand, and the grid they rest on.
/// </summary>
public class PruebasArena
{
    /// <summary>
    /// More than one object can be named Arena; only the one with AdministrarArena is the grid, and
    /// this is null before a first paint builds it or after the grid has removed itself.
    /// </summary>
    static GameObject Arena => Partida.Todos("Arena").LastOrDefault(g => g.GetComponent<AdministrarArena>() != null);

    /// <summary>
    /// Sorting with int.Parse gives numeric order, so "225" comes before "1225"; a plain string
    /// sort would put "1225" first.
    /// </summary>
    static List<string> Granos() => Arena == null ? new List<string>()
        : Enumerable.Range(0, Arena.transform.childCount).Select(i => Arena.transform.GetChild(i).name).OrderBy(int.Parse).ToList();

    /// <summary>
    /// Paints with the dust tool: the first frame held builds the grid, the next paints under the
    /// pointer at each of the points.
    /// </summary>
    static void Pintar(int tamano, params (float x, float y)[] puntos)
    {
        // The tool is switched on and the size is set before the press, so the slider limits that
        // apply are Polvo's.
        Partida.Correr("click Polvo", $"set Tamaño {tamano}", Partida.Raton(puntos[0].x, puntos[0].y), "hold 0", "frames 1");
        foreach (var p in puntos) Partida.Correr(Partida.Raton(p.x, p.y), "frames 1");
        // The last "click Polvo" turns the tool off, so later presses in the test grab or place
        // instead of painting.
        Partida.Correr("release 0", "frames 1", "click Polvo");
    }

    [Fact]
    public void PintaConAnillosBorraConElDerechoYNadaFueraDelCuadrado()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        Pintar(2, (0.05f, 0.05f));
        // Size 2 paints five cells: 1275 (row 25, column 25, since floor((0.05 + 5) / 0.2) = 25)
        // and its neighbours at -50, -1, +1 and +50.
        Assert.Equal(new[] { "1225", "1274", "1275", "1276", "1325" }, Granos());
        // Column 25 spans 0 to 0.2, so its centre is 0.1, and the scale equals the 0.2 cell width.
        Partida.Igual(new Vector3(0.1f, 0.1f, 0), Partida.Uno("1275").transform.position);
        Partida.Igual(new Vector3(0.2f, 0.2f, 0), Partida.Uno("1275").transform.localScale);

        // The right button with the same size erases the same five cells.
        Partida.Correr("click Polvo", "set Tamaño 2", Partida.Raton(0.05f, 0.05f), "hold 1", "frames 2", "release 1", "frames 1", "click Polvo");
        Assert.Empty(Granos());

        // (-6, 0) is left of the wall and (0, 5.5) is above the ceiling, so neither may paint.
        Pintar(1, (-6, 0), (0, 5.5f));
        Assert.Empty(Granos());
    }

    [Fact]
    public void LaCeldaYSuIndiceVanDeLaEsquinaInferiorIzquierda()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        // (-4.95, -4.95) is row 0, column 0, index 0; (4.95, 4.95) is row 49, column 49, index 49
        // * 50 + 49 = 2499; (0.05, -0.15) is row floor(4.85 / 0.2) = 24, column 25, index 24 * 50
        // + 25 = 1225.
        Pintar(1, (-4.95f, -4.95f), (4.95f, 4.95f), (0.05f, -0.15f));
        Assert.Equal(new[] { "0", "1225", "2499" }, Granos());
        Partida.Igual(new Vector3(-4.9f, -4.9f, 0), Partida.Uno("0").transform.position);
        Partida.Igual(new Vector3(4.9f, 4.9f, 0), Partida.Uno("2499").transform.position);
        Partida.Igual(new Vector3(0.1f, -0.1f, 0), Partida.Uno("1225").transform.position);
    }

    [Fact]
    public void LosAnillosCrecenConElTamanoYSeCortanEnElBorde()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        Pintar(3, (0.05f, 0.05f));
        Assert.Equal(13, Granos().Count);
        // Erases those 13 cells, so the corner paint below starts from an empty grid.
        Partida.Correr("click Polvo", Partida.Raton(0.05f, 0.05f), "set Tamaño 3", "hold 1", "frames 2", "release 1", "frames 1", "click Polvo");
        Pintar(2, (-4.95f, 4.95f));
        // At the top-left cell 2450 (row 49, column 0) a size 2 ring keeps only 2400 below and
        // 2451 to the right; 2449, which a wrap to the left would reach, is not painted.
        Assert.Equal(new[] { "2400", "2450", "2451" }, Granos());
    }

    [Fact]
    public void UnGranoCaeUnaCeldaPorTickHastaElSueloYSeAsienta()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        // (0.05, -4.05) is row floor(0.95 / 0.2) = 4, column 25, so cell 4 * 50 + 25 = 225.
        Pintar(1, (0.05f, -4.05f));
        Assert.Equal(new[] { "225" }, Granos());
        Partida.Correr("frames 12");
        // Dividing by 50 gives the row; after 12 frames the grain has dropped one or two rows from
        // row 4, the range allowing for where tick boundaries fall.
        int fila = int.Parse(Granos().Single()) / 50;
        Assert.InRange(fila, 2, 3);
        Partida.Correr("frames 150");
        // Only one grain exists, so child 0 is that grain.
        GameObject grano = Arena.transform.GetChild(0).gameObject;
        // Cell 25 is row 0, column 25: the floor row, straight below where it started.
        Assert.Equal("25", grano.name);
        Assert.Equal(-4.9f, grano.transform.position.y, 4);
        Assert.Equal(5, grano.GetComponent<ArenaCaida>().CantRevisiones);
    }

    [Fact]
    public void UnGranoBloqueadoSeDeslizaEnDiagonal()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        // Cell 25 is on the floor and 75 is directly above it, so the upper grain cannot fall
        // straight down.
        Pintar(1, (0.05f, -4.95f), (0.05f, -4.75f));
        Assert.Equal(new[] { "25", "75" }, Granos());
        Partida.Correr("frames 60");
        List<string> granos = Granos();
        Assert.Equal(2, granos.Count);
        Assert.Contains("25", granos);
        // Either diagonal floor cell is accepted, since the test does not fix the side.
        Assert.True(granos.Contains("24") || granos.Contains("26"));
    }

    [Fact]
    public void ElBordeNoDejaQueUnGranoPaseAlOtroLado()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        Pintar(1, (-4.95f, -4.95f), (-4.95f, -4.75f));
        AdministrarArena grilla = Arena.GetComponent<AdministrarArena>();
        // From cell 50 (row 1, column 0): down-left leaves the grid, down is grain 0, and
        // down-right, cell 1, is free, so only that direction returns true.
        Assert.False(grilla.ComprobarPixelEnDireccion(50, new Vector2(-1, -1)));
        Assert.False(grilla.ComprobarPixelEnDireccion(50, new Vector2(0, -1)));
        Assert.True(grilla.ComprobarPixelEnDireccion(50, new Vector2(1, -1)));
        // 2499 is the top-right cell, with no row above it.
        Assert.False(grilla.ComprobarPixelEnDireccion(2499, new Vector2(0, 1)));
        // A step of 2 from column 49 goes past the right edge, so it must not be read as a cell on
        // the next row.
        Assert.False(grilla.ComprobarPixelEnDireccion(49, new Vector2(2, 0)));
    }

    [Fact]
    public void UnaGrillaVaciaSeQuitaSolaYEnLaZonaNegraElTickEsMasLento()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        Assert.Equal(0.1f, Ticker.TiempoDeTicks, 5);
        Pintar(1, (0.05f, 0.05f));
        // Remover on the only grain empties the grid; the frames after release give it time to
        // remove its own object, so Arena reads null.
        Partida.Correr("click Remover", Partida.Raton(0.05f, 0.05f), "hold 0", "frames 2", "release 0", "frames 8");
        Assert.Null(Arena);
        Partida.Correr("scene 2");
        Assert.Equal(0.2f, Ticker.TiempoDeTicks, 5);
    }

    /// <summary>
    /// A grain on the floor under a square that is pushed down onto it at the given speed; gives
    /// the grain's cell afterwards and what the frames printed.
    /// </summary>
    static (int celda, string salida) Golpear(float velocidad)
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        Pintar(1, (0.05f, -4.95f));
        // The square goes to (0.1, -3.3), over column 25, the column of the grain in cell 25.
        Partida.Correr(Partida.Colocar("Cuadrado", 0.1f, -3.3f));
        string salida = Partida.Correr("frames 12", $"push Cuadrado(Clone) 0 {-velocidad}", "frames 20");
        // Single fails if the hit added or removed grains.
        return (int.Parse(Granos().Single()), salida);
    }

    [Fact]
    public void UnGolpeFuerteEmpujaElGranoHaciaArribaConSonido()
    {
        var (celda, salida) = Golpear(12);
        // Row 0 is the floor, so a row of 1 or more means the grain moved up.
        Assert.True(celda / 50 >= 1, "the grain was pushed up a row or more");
        Assert.Contains("sound Arena: DustGolpe", salida);
    }

    [Fact]
    public void LosUmbralesDeEmpujeVanPorVelocidad()
    {
        // Speed 7 moves the grain one cell sideways to 26; speed 3 leaves it in 25.
        Assert.Equal(26, Golpear(7).celda);
        Assert.Equal(25, Golpear(3).celda);
    }

    [Fact]
    public void ParedesYArenaNoEmpujan()
    {
        Partida.Nueva("Dust");
        Partida.Correr("scene 1");
        Pintar(2, (4.95f, -4.95f));
        Partida.Correr("frames 40");
        // Size 2 at the bottom-right cell 49 paints 48 and 99, its right and lower neighbours
        // being off the grid; after 40 frames all three are unchanged, so wall, floor and
        // neighbouring grains do not shove them.
        Assert.Equal(new[] { "48", "49", "99" }, Granos());
    }
}
