using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PruebasMenu
{
    [Fact]
    public void EmpezarSuenaDesapareceYCargaLaZona()
    {
        Partida.Nueva();
        string salida = Partida.Correr("set Volumen 0.4", "key Return", "frames 24");
        Assert.Contains("sound Menu: Empezar at volume 0.4", salida);
        foreach (string nombre in new[] { "Panel", "Start", "Exit", "Idioma" }) Assert.Contains($"animator {nombre}: Desaparecer", salida);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Partida.Correr("frames 3");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
