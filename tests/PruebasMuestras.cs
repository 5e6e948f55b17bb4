/*
 * Checks the samples of scene 3: a ball carried and thrown with the pointer, a LineRenderer
 * outline and edge colliders that follow child points, a sprite-shape spline that follows its
 * points, and a dropdown form that needs a choice before it submits. Each test moves points or the
 * pointer, runs a frame or more, and reads component state or the output of "show".
 */
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using Xunit;

/// <summary>
/// Jobs 28 to 30: scene 3's throwable ball, outlines and dropdown sample.
/// </summary>
public class PruebasMuestras
{
    [Fact]
    public void LaPelotaSeLlevaConElPunteroYSeTiraAlDobleDeSuVelocidad()
    {
        Partida.Nueva();
        // Holding over the ball for two frames picks it up; while carried it is kinematic and sits
        // under the pointer.
        Partida.Correr("scene 3", Partida.Raton(0, 2), "hold 0", "frames 2", Partida.Raton(0.5f, 2), "frames 1");
        Rigidbody2D cuerpo = Partida.Componente<Rigidbody2D>("PelotaArrastrable");
        Assert.True(cuerpo.isKinematic);
        Partida.Igual(new Vector3(0.5f, 2, 0), cuerpo.transform.position);
        // The last move is 0.5 units across one frame; the expected throw is 50 along x and none
        // along y.
        Partida.Correr(Partida.Raton(1, 2), "frames 1", "release 0", "frames 1");
        Assert.False(cuerpo.isKinematic);
        Assert.Equal(50f, cuerpo.velocity.x, 3);
        Assert.Equal(0f, cuerpo.velocity.y, 3);
    }

    [Fact]
    public void LosContornosSiguenASusPuntos()
    {
        Partida.Nueva();
        Partida.Correr("scene 3", "frames 1");
        GameObject hueco = Partida.Uno("CuadradoHueco");
        LineRenderer linea = hueco.GetComponent<LineRenderer>();
        Assert.True(linea.loop);
        Assert.Equal(4, linea.positionCount);
        Partida.Igual(new Vector3(-2, -3, 0), linea.GetPosition(0));
        string salida = Partida.Correr("show CuadradoHueco");
        // The outer edge lies 0.1 outside and the inner edge 0.1 inside the square from x -4 to -2
        // and y -3 to -1, each closed by repeating its first point.
        Assert.Contains(" edge (-1.9, -3.1) (-4.1, -3.1) (-4.1, -0.9) (-1.9, -0.9) (-1.9, -3.1)", salida);
        Assert.Contains(" edge (-2.1, -2.9) (-3.9, -2.9) (-3.9, -1.1) (-2.1, -1.1) (-2.1, -2.9)", salida);
        // Moving the third point to local (-5, 0) shows on the next frame in both the line and the
        // outer edge, whose third vertex becomes (-5.1, 0.1).
        hueco.transform.GetChild(2).localPosition = new Vector3(-5, 0, 0);
        Partida.Correr("frames 1");
        Partida.Igual(new Vector3(-5, 0, 0), linea.GetPosition(2));
        Assert.Contains(" edge (-1.9, -3.1) (-4.1, -3.1) (-5.1, 0.1) (-1.9, -0.9) (-1.9, -3.1)", Partida.Correr("show CuadradoHueco"));
        // Moving the object right by 1 shifts every edge vertex by 1, so the edges follow the
        // transform.
        hueco.transform.position = new Vector3(1, 0, 0);
        Partida.Correr("frames 1");
        Assert.Contains(" edge (-0.9, -3.1) (-3.1, -3.1) (-4.1, 0.1) (-0.9, -0.9) (-0.9, -3.1)", Partida.Correr("show CuadradoHueco"));

        Spline spline = Partida.Componente<SpriteShapeController>("Forma").spline;
        Assert.False(spline.isOpenEnded);
        Assert.Equal(8, spline.GetPointCount());
        Partida.Igual(new Vector3(3.5f, -2.5f, 0), spline.GetPosition(0));
        Partida.Igual(new Vector3(4, -2, 0), spline.GetPosition(2));
        // Moving Punto 1 shows on spline point 2 after one frame, at (5, -2).
        Partida.Uno("Punto 1").transform.localPosition = new Vector3(2, 0, 0);
        Partida.Correr("frames 1");
        Partida.Igual(new Vector3(5, -2, 0), spline.GetPosition(2));
    }

    [Fact]
    public void LaMuestraDeListasPideUnaSeleccion()
    {
        Partida.Nueva();
        Partida.Correr("scene 3", "click Enviar");
        TMP_Text texto = Partida.Componente<TMP_Text>("Texto");
        Assert.Equal("Error: Please make a selection", texto.text);
        // With both lists set, the error gives way to the selected values.
        Partida.Correr("set ConMarcador 2", "set SinMarcador 1", "click Enviar");
        Assert.Equal("Selected values:\n1 - 2", texto.text);
    }
}
