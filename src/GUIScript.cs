/*
 * Lays out the game UI around a square play area centred on the screen. On start it records in
 * ScriptStatic whether the device is a phone, then AdaptarResolucion runs the layout steps in a
 * fixed order. CalculoCuadrado sizes the square and the side strips, and PonerBarras places the
 * strip bars and moves the floor, ceiling and walls to the square's edges. UbicarBotones and
 * CambiarAltura fit the tool button column into one strip and settle NuevaScale, which
 * CambioRestoGui then applies to the other panels. ComprobarBotones enables tool buttons from
 * saved flags, and AnimacionValores lays copies over the bars and removes them after a second.
 */
using System.Xml.Serialization;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;
public class GUIScript : MonoBehaviour
{
    public RectTransform BarraIzqAb;
    public RectTransform BarraDerAr;
    public RectTransform FakeBarraIzqAb;
    public RectTransform FakeBarraDerAr;
    public GameObject Suelo;
    public GameObject Techo;
    public GameObject ParedIzq;
    public GameObject ParedDer;
    public GameObject Botones;
    public GameObject BotonRemover;
    public GameObject CambioDeZona;
    public GameObject Propiedades;
    public GameObject Pistas;
    public GameObject PistasZona;
    public GameObject Consejos;
    public GameObject consejosCel;
    public GameObject BotonPausa;
    public GameObject Pausa;
    private int ancho;
    private int alto;
    /// <summary>
    /// Width of each strip beside the square: half the difference between the screen's sides.
    /// </summary>
    private float offset;
    private bool celular;
    private int LadoCuadrado;
    private Vector2 OffsetRectangulo;
    /// <summary>
    /// UI scale factor that the button fitting settles and CambioRestoGui applies; it starts at 1.
    /// </summary>
    private float NuevaScale = 1;
    private void Start()
    {
        if(SystemInfo.deviceType == DeviceType.Handheld)
        {
            ScriptStatic.scripStatic.EnCelular = true;
            AdaptarACelular();
            celular = true;
        }
        else
        {
            ScriptStatic.scripStatic.EnCelular = false;
            celular = false;
        }
        AdaptarResolucion();

    }
    /// <summary>
    /// CalculoCuadrado must run before PonerBarras, since the bars use OffsetRectangulo.
    /// CambioRestoGui must follow UbicarBotones, since it takes the NuevaScale settled there.
    /// </summary>
    private void AdaptarResolucion()
    {
        ancho = Screen.width;
        alto = Screen.height;
        CalculoCuadrado();
        PonerBarras();  
        UbicarBotones();
        CambioRestoGui(NuevaScale);
        ScriptStatic.scripStatic.AltoAncho();
        ComprobarBotones();
        AnimacionValores();
    }
    private void AdaptarACelular()
    {
        // Consejos is pointed at the phone variant, so all later positioning and scaling act on
        // that object.
        Consejos = consejosCel;
        // The hint zone grows 1.5 times here, before CambioRestoGui divides its scale again.
        PistasZona.transform.localScale *= 1.5f; 
        // Setting the orientation to its current value and clearing all four autorotate flags
        // leaves no automatic rotation. The screen keeps the orientation the layout in Start was
        // computed for.
        Screen.orientation = Screen.orientation;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
    }
    /// <summary>
    /// Enables the same five buttons that ComprobarBotones toggles, without reading or saving any
    /// unlock flag.
    /// </summary>
    public void ActivarTodosLosBotones()
    {
        GameObject cubosCajas = Botones.transform.GetChild(0).gameObject;
        Button cuerda = cubosCajas.transform.GetChild(2).GetComponent<Button>();
        Button pin = cubosCajas.transform.GetChild(3).GetComponent<Button>();
        Button agua = cubosCajas.transform.GetChild(4).GetComponent<Button>();
        Button polvo = cubosCajas.transform.GetChild(5).GetComponent<Button>();
        Button cambioZonaNoche = CambioDeZona.transform.GetChild(1).GetComponent<Button>();
        cuerda.interactable = true;
        pin.interactable = true;
        agua.interactable = true;
        polvo.interactable = true;
        cambioZonaNoche.interactable = true;
    }
    public void ComprobarBotones()
    {
        var cg = ScriptStatic.scripStatic.cargarGuardar;
        GameObject cubosCajas = Botones.transform.GetChild(0).gameObject;
        Button cuadradoNormal = cubosCajas.transform.GetChild(0).GetComponent<Button>();
        Button cuadradoRectangulo = cubosCajas.transform.GetChild(1).GetComponent<Button>();
        Button cuerda = cubosCajas.transform.GetChild(2).GetComponent<Button>();
        Button pin = cubosCajas.transform.GetChild(3).GetComponent<Button>();
        Button agua = cubosCajas.transform.GetChild(4).GetComponent<Button>();
        Button polvo = cubosCajas.transform.GetChild(5).GetComponent<Button>();
        Button cambioZonaNoche = CambioDeZona.transform.GetChild(1).GetComponent<Button>();


        // Each tool button follows its saved flag. "Liquid" is saved by CuadradoPadreMecanicas
        // when a liquid forms.
        if (cg.CargarDato("Rope"))
        {
            cuerda.interactable = true;
        }
        else
        {
            cuerda.interactable = false;
        }
        if (cg.CargarDato("Pin"))
        {
            pin.interactable = true;
        }
        else
        {
            pin.interactable = false;
        }
        if (cg.CargarDato("Liquid"))
        {
            agua.interactable = true;
        }
        else
        {
            agua.interactable = false;
        }
        if (cg.CargarDato("Dust"))
        {
            polvo.interactable = true;
        }
        else
        {
            polvo.interactable = false;
        }
        if (cg.CargarDato("BlackZone") == true)
        {
            cambioZonaNoche.interactable = true;
        }
        else
        {
            cambioZonaNoche.interactable = false;
        }
    }
    /// <summary>
    /// Restores the computed layout state to defaults: scale 1, no offsets, a 150 by 1000 column
    /// with no vertical padding, and unit scale on the side panels.
    /// </summary>
    private void LimpiarVariables()
    {
        offset = 0;
        alto = 0;
        ancho = 0;
        NuevaScale = 1;
        LadoCuadrado = 0;
        OffsetRectangulo = Vector2.zero;
        Botones.transform.localScale = new Vector3(1, 1);
        GameObject primerHijo = Botones.transform.GetChild(0).gameObject;
        primerHijo.transform.localScale = new Vector2(1, 1);
        RectTransform sizeCubosCajas = primerHijo.GetComponent<RectTransform>();
        sizeCubosCajas.transform.localPosition = Vector3.zero;
        sizeCubosCajas.sizeDelta = new Vector2(150, 1000);
        Botones.GetComponent<RectTransform>().sizeDelta = sizeCubosCajas.sizeDelta;
        sizeCubosCajas.GetComponent<VerticalLayoutGroup>().padding.top = 0;
        sizeCubosCajas.GetComponent<VerticalLayoutGroup>().padding.bottom = 0;
        BotonRemover.transform.localScale = new Vector2(1, 1);
        Propiedades.transform.localScale = new Vector2(1, 1);
        CambioDeZona.transform.localScale = new Vector2(1, 1);
    }
    private void CalculoCuadrado()
    {
        ancho = Screen.width;
        alto = Screen.height;

        if(ancho > alto)
        {
            LadoCuadrado = alto;
            // Example for 1920x1080: the side is 1080, the offset is (1920 - 1080) / 2 = 420, and
            // OffsetRectangulo is (1500, 0), the inner edge of the right strip. The integer
            // division drops half a pixel when the difference is odd.
            offset = (ancho - alto) / 2;
            OffsetRectangulo = new Vector2(ancho - offset, 0);
            
            return;
        }
        else if(alto > ancho)
        {
            LadoCuadrado = ancho;
            offset = (alto - ancho) / 2;
            // A portrait 1080x1920 screen mirrors this: the offset is 420 and OffsetRectangulo is
            // (0, 1500).
            OffsetRectangulo = new Vector2(0, alto - offset);
            
            return;
        }

        // A square screen has no strips; the offset is the bottom-right corner and the bars collapse.
        LadoCuadrado = ancho;
        OffsetRectangulo = new Vector2(ancho, 0);
        offset = 0;
    }

    private void PonerBarras()
    {
        // offsetMin and offsetMax are insets from the anchors. The right or top bar starts
        // OffsetRectangulo past its lower-left anchor, and the left or bottom bar ends the same
        // distance before its upper-right anchor.
        BarraDerAr.offsetMin = OffsetRectangulo;
        BarraIzqAb.offsetMax = -OffsetRectangulo;

        BarraDerAr.offsetMax = Vector2.zero;
        BarraIzqAb.offsetMin = Vector2.zero;

        // Converts the strip's inner-edge pixel to world space. In landscape, x is the world x of
        // that edge and y is the world y of the screen bottom. The opposite sides are placed by
        // negating these values, so the camera must be centred on the world origin for them to
        // land on the edges.
        Vector3 TamañoCamara = Camera.main.ScreenToWorldPoint(OffsetRectangulo);
        if (alto > ancho)
        {
            // In portrait the point is the left screen edge (negative x) at the top strip's edge,
            // so the signs swap compared with landscape.
            Suelo.transform.position = new Vector2(Suelo.transform.position.x, -TamañoCamara.y);
            // Techo and the walls reuse the coordinates Suelo has just been given.
            Techo.transform.position = new Vector2(Suelo.transform.position.x, TamañoCamara.y);
            
            ParedDer.transform.position = new Vector2(-TamañoCamara.x, Suelo.transform.position.y);
            ParedIzq.transform.position = new Vector2(TamañoCamara.x, Suelo.transform.position.y);

            return;
        }

        Suelo.transform.position = new Vector2(Suelo.transform.position.x, TamañoCamara.y);
        Techo.transform.position = new Vector2(Suelo.transform.position.x, -TamañoCamara.y);

        ParedDer.transform.position = new Vector2(TamañoCamara.x, Suelo.transform.position.y);
        ParedIzq.transform.position = new Vector2(-TamañoCamara.x, Suelo.transform.position.y);
    }

    private void UbicarBotones()
    {
        GameObject SizeController = Botones.transform.GetChild(0).gameObject;

        Botones.transform.rotation = Quaternion.identity;
        for (int i = 0; i < SizeController.transform.childCount; i++)
        {
            SizeController.transform.GetChild(i).localRotation = Quaternion.identity;
        }
        // On-screen height of one button, used to test whether the whole column fits.
        float sizeBoton = SizeController.transform.GetChild(0).GetComponent<RectTransform>().rect.height * SizeController.transform.GetChild(0).localScale.y;
        int cantidadBotones = SizeController.transform.childCount;

        if (ancho>alto)
        {
            // Places the column 3/4 of the offset in from the left edge: for 1920x1080 this is
            // -960 + 315 = -645.
            Vector2 hacerIzq = new Vector2(-(ancho/2) + (offset * 3/ 4f),0);
            Botones.GetComponent<RectTransform>().anchoredPosition = hacerIzq;
            RectTransform SizeCubosCajas = SizeController.GetComponent<RectTransform>();
            //Calc Tamaño Maxima de Botones
            CambiarAltura(SizeController,alto,sizeBoton,cantidadBotones);
            // Only strips wider than 420 px on screens taller than 1080 recompute NuevaScale from
            // the screen height. For 3840x1440 (offset 1200) this gives 1.333, replacing any value
            // CambiarAltura lowered.
            if (offset > 420 && alto > 1080) 
            {   
                NuevaScale = alto / 1080f;
                SizeCubosCajas.transform.localScale = new Vector2(NuevaScale, NuevaScale);
            }
        }
        else
        {
            // Rotating the container 90° and each button -90° lays the column along the bottom
            // strip while the buttons stay upright.
            Botones.transform.rotation = Quaternion.Euler(0, 0, 90);
            for (int i = 0; i < SizeController.transform.childCount; i++)
            {
                SizeController.transform.GetChild(i).localRotation = Quaternion.Euler(0, 0, -90);
            }
            // For 1080x1920 this gives y = -960 + 315 = -645.
            Vector2 hacerIzq = new Vector2(0, -(alto / 2) + (offset*3 / 4f));
            Botones.GetComponent<RectTransform>().anchoredPosition = hacerIzq;
            RectTransform SizeCubosCajas = SizeController.GetComponent<RectTransform>();
            //Calc Tamaño Maxima de Botones
            CambiarAltura(SizeController,ancho, sizeBoton, cantidadBotones);
            
            if (offset > 420 && ancho > 1080)
            {
                NuevaScale = ancho / 1080f;
                SizeCubosCajas.transform.localScale = new Vector2(NuevaScale, NuevaScale);
            }
        }
    }

    /// <summary>
    /// Here alto is the length available along the column, and it hides the field of the same name.
    /// </summary>
    private void CambiarAltura(GameObject SizeController, float alto, float MedidaBoton, int CantidadBotones)
    {
        RectTransform SizeCubosCajas = SizeController.GetComponent<RectTransform>();
        if (SizeCubosCajas.rect.height * SizeCubosCajas.transform.localScale.y > alto)
        {   
            // A container longer than the space is cut to 14/15 of it, so 1080 becomes 1008;
            // Botones gets the same size.
            SizeCubosCajas.sizeDelta = new Vector2(SizeCubosCajas.rect.width,alto-(alto/15));
            Botones.GetComponent<RectTransform>().sizeDelta = SizeCubosCajas.sizeDelta;
            
        }
        if (MedidaBoton * CantidadBotones * SizeCubosCajas.transform.localScale.y > alto)
        {
            bool dejar = false;
            // Shrinks the scale in 0.1 steps until the stack fits or the scale reaches 0.03. Ten
            // buttons of 150 in 1080 go through 1.0, 0.9 and 0.8, then stop at 0.7 (1050).
            while (NuevaScale>0.03f && !dejar)
            {
                if (CantidadBotones * (MedidaBoton * NuevaScale) <= alto)
                {
                    dejar = true;
                    break;
                }
                NuevaScale = NuevaScale - 0.1f;
                SizeCubosCajas.transform.localScale = new Vector2(NuevaScale, NuevaScale);

            }
        }
        float luegoDelCambio = MedidaBoton * CantidadBotones * NuevaScale;
        float cajaCubos = SizeCubosCajas.rect.height * NuevaScale;
        // If the scaled stack is still longer than the scaled container, the container moves up by
        // half the excess: a stack of 1050 in a box of 700 moves 175.
        if (luegoDelCambio > cajaCubos)
        {
            SizeCubosCajas.anchoredPosition = new Vector2(0, (luegoDelCambio-cajaCubos)/2);
        }
    }

    private void CambioRestoGui(float Escala)
    {
        // The remover's existing scale is multiplied by Escala, while the other panels are set to
        // Escala outright.
        float factor = Escala * BotonRemover.transform.localScale.x;
        Vector2 final = new Vector2(Escala, Escala);
        BotonRemover.transform.localScale = new Vector3(factor, factor);
        Propiedades.transform.localScale = final;
        CambioDeZona.transform.localScale = final;
        Pistas.transform.localScale = final;
        Consejos.transform.localScale = final;
        if (celular)
        {
            BotonPausa.SetActive(true);
            BotonPausa.transform.localScale = final;
        }
        else
        {
            BotonPausa.SetActive(false);
        }
        Vector2 cambioZona;
        Vector2 propiedades;
        Vector2 removedor;
        Vector2 pistas;
        Vector2 consejos;
        if (ancho>alto)
        {
            // In landscape, the zone and properties panels are centred in the right strip. For
            // 1920x1080, x is 960 - 210 = 750 and y is 540 - 154 or 540 - 360; alto/7 uses integer
            // division.
            cambioZona = new Vector2((ancho / 2) - offset/2, alto / 2 - (alto/7));
            propiedades = new Vector2((ancho / 2) - offset / 2, alto / 2 - (alto / 3));
            removedor = new Vector2((ancho / 2) - (offset*3 / 5),-(alto / 2) + (offset/4));
            pistas = new Vector2(-(ancho / 2) + (offset / 4), -(alto / 2) + (offset / 4));
            consejos = new Vector2((ancho / 2) - (offset / 2),0-(alto/7));
        }
        else
        {
            // In portrait, the zone and properties panels sit in the top strip a fifth of the
            // width in from each side, and the remover and hints panels sit near the bottom
            // corners.
            cambioZona = new Vector2(-(ancho / 2) + (ancho/5), alto / 2 - (offset / 2));
            propiedades = new Vector2((ancho / 2) - (ancho / 5), alto / 2 - (offset / 2));
            removedor = new Vector2(((ancho / 2) - (offset * 3 / 5)), -(alto / 2) + (offset *2 / 5));
            pistas = new Vector2(-(ancho / 2) + (offset * 2 / 5), -(alto / 2) + (offset * 2 / 5));
            consejos = new Vector2(0, alto / 2 - (offset / 2));
        }
        
        CambioDeZona.GetComponent<RectTransform>().anchoredPosition = cambioZona;
        Propiedades.GetComponent<RectTransform>().anchoredPosition = propiedades;
        BotonRemover.GetComponent<RectTransform>().anchoredPosition = removedor;
        Pistas.GetComponent<RectTransform>().anchoredPosition = pistas;
        Consejos.GetComponent<RectTransform>().anchoredPosition = consejos;
        float factor2;
        if (alto > ancho)
        {
            // factor2 is 1080 divided by the short side. Dividing by it enlarges Pausa and
            // PistasZona on larger screens: a 1440 short side gives 0.75, so the scale grows 1.333
            // times. The current scale is divided, so repeated runs compound.
            factor2 = 1080f/ancho;
        }
        else
        {
            factor2 = 1080f/alto;
        }
        Pausa.transform.localScale = Pausa.transform.localScale / factor2;
        PistasZona.transform.localScale = PistasZona.transform.localScale / factor2;
        if (celular) 
        {
            float escalaConsejos = 1.2f;
            if (ancho > alto)
            {
                // On a landscape phone, the pause button goes in the top-left of the left strip,
                // offset/4 in from both edges.
                BotonPausa.GetComponent<RectTransform>().anchoredPosition = new Vector2(-(ancho/2) + (offset/4),alto/2-(offset/4));
            }
            else
            {
                // On a portrait phone, the pause button takes the world position of the pause
                // panel's last child. The hints panel is scaled by the remover's width over its
                // own, so widths of 200 and 100 double it.
                BotonPausa.transform.position = Pausa.transform.GetChild(Pausa.transform.childCount-1).position;
                float escalaRectangulo = BotonRemover.GetComponent<RectTransform>().sizeDelta.x / Pistas.GetComponent<RectTransform>().sizeDelta.x;
                Pistas.transform.localScale = Pistas.transform.localScale * escalaRectangulo;
            }
            // Tips get a further 1.2 times on phones, on top of the scale set above.
            Consejos.transform.localScale = Consejos.transform.localScale * escalaConsejos;
        }
    }
    /// <summary>
    /// Each fake bar takes the real bar's position, rotation, size, anchors, pivot and scale, so it
    /// appears exactly over the real bar when activated.
    /// </summary>
    private void AnimacionValores()
    {
        RectTransform AnimacionAb = FakeBarraIzqAb;
        RectTransform AnimacionAr = FakeBarraDerAr;
        AnimacionAb.gameObject.SetActive(true);
        AnimacionAr.gameObject.SetActive(true);
        AnimacionAb.transform.position = BarraIzqAb.transform.position;
        AnimacionAb.transform.rotation = BarraIzqAb.transform.rotation;
        AnimacionAb.sizeDelta = BarraIzqAb.sizeDelta;
        AnimacionAb.anchorMin = BarraIzqAb.anchorMin;
        AnimacionAb.anchorMax=BarraIzqAb.anchorMax;
        AnimacionAb.pivot = BarraIzqAb.pivot;
        AnimacionAb.transform.localScale = BarraIzqAb.transform.localScale;

        AnimacionAr.transform.position = BarraDerAr.transform.position;
        AnimacionAr.transform.rotation = BarraDerAr.transform.rotation;
        AnimacionAr.sizeDelta = BarraDerAr.sizeDelta;
        AnimacionAr.anchorMin = BarraDerAr.anchorMin;
        AnimacionAr.anchorMax = BarraDerAr.anchorMax;
        AnimacionAr.pivot = BarraDerAr.pivot;
        AnimacionAr.transform.localScale = BarraDerAr.transform.localScale;

        // Invoke finds the method by its string name, so renaming BorrarInnecesario breaks this
        // call without any compile-time error.
        Invoke("BorrarInnecesario", 1f);

    }
    /// <summary>
    /// Removes the Animator on this object along with both fake bars.
    /// </summary>
    private void BorrarInnecesario()
    {
        Destroy(GetComponent<Animator>());
        Destroy(FakeBarraDerAr.gameObject);
        Destroy(FakeBarraIzqAb.gameObject);
    }
}
