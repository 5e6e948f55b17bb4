/*
 * Fits the menu into a centred square on any screen. The leftover margin on the long side is
 * covered by two bar rectangles, and the menu is scaled by 1080 over the shorter screen side.
 * Update compares the stored size with the screen each frame. When the size changes, it resets the
 * state and recomputes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BarrasMenu : MonoBehaviour
{
    public RectTransform BarraIzqAb;
    public RectTransform BarraDerAr;
    public RectTransform Menu;
    float escala;

    Vector3 escalaOriginal;

    void Start()
    {
        escalaOriginal = Menu.transform.localScale;
        AdaptarResolucion();
    }
    void Update()
    {
        if (ancho != Screen.width || alto != Screen.height)
        {
            LimpiarVariables();
            AdaptarResolucion();
        }

    }

    void AdaptarResolucion()
    {
        ancho = Screen.width;
        alto = Screen.height;
        CalculoCuadrado();
        PonerBarras();

    }

    void LimpiarVariables()
    {
        offset = 0f;
        alto = 0;
        ancho = 0;
        LadoCuadrado = 0;
        escala = 0f;
        // Restoring the original scale first keeps the division in PonerBarras from compounding
        // over several resizes.
        Menu.transform.localScale = escalaOriginal;
        OffsetRectangulo = Vector2.zero;
    }


    int ancho;
    int alto;
    float offset;
    int LadoCuadrado;
    Vector2 OffsetRectangulo;



    void CalculoCuadrado()
    {
        if (ancho > alto)
        {
            LadoCuadrado = alto;
            // For 1920x1080, offset is (1920-1080)/2 = 420, computed in integers so an odd
            // difference drops its half, and OffsetRectangulo is (1500, 0).
            offset = (ancho - alto) / 2;
            OffsetRectangulo = new Vector2(ancho - offset, 0);
        }

        else if (alto > ancho)
        {
            LadoCuadrado = ancho;
            offset = (alto - ancho) / 2;
            OffsetRectangulo = new Vector2(0, alto - offset);
        }

        else
        {
            LadoCuadrado = ancho;
            OffsetRectangulo = new Vector2(ancho, alto);
            offset = 0;

        }


    }

    void PonerBarras()
    {
        BarraDerAr.offsetMin = OffsetRectangulo;
        BarraIzqAb.offsetMax = -OffsetRectangulo;

        BarraDerAr.offsetMax = Vector2.zero;
        BarraIzqAb.offsetMin = Vector2.zero;

        // escala divides by the shorter side, or by either side on a square screen: 720 pixels
        // gives 1.5, so the menu shrinks to two thirds.
        if (alto > ancho)
        {
            escala = 1080f / ancho;
        }
        else
        {
            escala = 1080f / alto;
        }

        Menu.transform.localScale /= escala;



    }


}
