/*
 * Runs the sandbox tool bar: each button picks one mode (ball, square, rope, pin, liquid, dust,
 * remover or hints), and Update turns mouse clicks into the matching action. Every button plays a
 * click sound first; in hint mode it shows that tool's hint panel instead of selecting the tool.
 * Selecting a tool calls ApagarResto to clear all mode flags and tints, then sets the slider
 * range, locks the slider per a saved "...Size" flag and tints the button. MousePos turns the
 * cursor into a world point and sets editing when it lies on or past the walls, which blocks
 * placing and hints. Escape toggles a pause that freezes time and ignores tool clicks; language
 * changes switch which child objects are shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class Colocador : MonoBehaviour
{

    /// <summary>
    /// Mode flags: ApagarResto clears all of them, and a tool button then sets placing plus its own
    /// p-flag, so after a button press only one p-flag is set.
    /// </summary>
    public bool placing = false;
    public bool removing;
    /// <summary>
    /// True when the last MousePos point lay on or beyond a wall, the ceiling or the floor;
    /// ApagarResto also sets it true until the next MousePos.
    /// </summary>
    public bool editing;
    public bool hints = false;
    public bool pBall;
    public bool pSquare;
    public bool pRope;
    public bool pPin;
    public bool pLiquid;
    public bool pDust;

    bool juegoPausado = false;


    /// <summary>
    /// Range limits only the inspector field; in play the value comes from the slider listener,
    /// whose bounds each tool button sets.
    /// </summary>
    [Range(1f, 10f)]
    public float size;

    public Slider slider;
    public Button bzOscura;
    public Button bzBlanca;

    public GameObject ListaBotones;

    public Button BPista;
    public Button BRemover;


    public GameObject PistaGeneral;
    public GameObject PistaBall;
    public GameObject PistaSquare;
    public GameObject PistaRope;
    public GameObject PistaPin;
    public GameObject PistaDust;
    public GameObject PistaLiquid;
    public GameObject PistaBlackZone;



    public GameObject PistaSquareCel;
    public GameObject PistaRopeCel;
    public GameObject PistaPinCel;



    public GUIScript guiscript;


    public GameObject MenuPausa;
    public GameObject BotonPausa;



    Vector2 MousePosition;

    public Reproductor reproductor;


    public GameObject consejos;
    public GameObject consejosCel;


    public GameObject Propiedades;
    public GameObject ZonaTest;
    /// <summary>
    /// White marks an idle button; half-transparent white marks the active tool, the remover or
    /// hint mode.
    /// </summary>
    Color normal = Color.white;
    Color transparente = new Color(1f, 1f, 1f, 0.5f);

    /// <summary>
    /// Each of these tips (square, rope, pin) is shown at most once while this component lives;
    /// these flags record that.
    /// </summary>
    bool consejoSquare;
    bool consejoRope;
    bool consejoPin;

    bool celular;

    void Start()
    {
        // On handheld devices the phone hint panels and tip panel replace the desktop ones, so
        // every later use of PistaSquare, PistaRope, PistaPin and consejos reaches the phone
        // objects.
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            celular = true;
            PistaSquare = PistaSquareCel;
            PistaRope = PistaRopeCel;
            PistaPin = PistaPinCel;

            consejos.SetActive(false);
            consejosCel.SetActive(true);
            consejos = consejosCel;

        }



        normal = Color.white;
        slider.onValueChanged.AddListener(v =>
        {
            size = v;
        });

        CambiarIdioma();
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape)) // Comprueba si se presiona la tecla Escape
        {
            if (juegoPausado)
            {
                ReanudarJuego();
            }
            else
            {
                PausarJuego();
            }
        }

        // While paused, clicks belong to the pause menu, so no tool acts on them.
        if (juegoPausado) return;

        // A left click while placing spawns the selected object at the cursor; the liquid branch
        // ignores the cursor and builds a full-width block instead.
        if (placing && Input.GetMouseButtonDown(0))
        {

            ScriptStatic stc = ScriptStatic.scripStatic;
            MousePos();
            // MousePos has just set editing, so a click on or outside the walls places nothing.
            if (!editing)
            {
                if (pBall)
                {

                    ColocarCosasNormales(stc.Pelota, size);
                }

                if (pSquare)
                {

                    ColocarCosasNormales(stc.Cuadrado, size);
                }

                if (pRope)
                {

                    ColocarCosasNormales(stc.Cuerda, size);
                }

                if (pPin)
                {

                    ColocarCosasNormales(stc.Pin, size);
                }

                if (pLiquid)
                {

                    BotonColocarLiquido(size);
                }
            }


        }

        else if ((placing && Input.GetMouseButtonDown(1) && !ScriptStatic.scripStatic.EnCelular) || (removing && Input.GetMouseButton(0)) || (removing && Input.GetMouseButton(1)))
        {

            Removedor();
        }
        else if (hints && Input.GetMouseButtonDown(0))
        {
            MousePos();
            if (!editing)
            {
                ActivarPista(PistaGeneral);
            }


        }

    }





    /// <summary>
    /// Converts the cursor to a world point with z 0; on a phone with more than one touch the first
    /// touch's position is used instead.
    /// </summary>
    void MousePos()
    {
        MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);

        if (celular)
        {
            if (Input.touches.Length > 1)
            {
                MousePosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);
            }

        }


        ScriptStatic stc = ScriptStatic.scripStatic;
        editing = false;
        // The wall test runs only when the scene registers a right wall. Example: with the right
        // wall at x 5, a click at x 5.2 gives editing true.
        if (stc.ParedDer != null)
        {
            if (stc.ParedDer.transform.position.x <= MousePosition.x)
            {
                editing = true;
            }

            else if (stc.ParedIzq.transform.position.x >= MousePosition.x)
            {
                editing = true;
            }

            if (stc.Techo.transform.position.y <= MousePosition.y)
            {
                editing = true;
                return;
            }

            else if (stc.Suelo.transform.position.y >= MousePosition.y)
            {
                editing = true;
            }

        }

    }

    /// <summary>
    /// A time scale of 0 freezes physics and scaled-time timers; on phones the pause button hides
    /// while the pause menu shows.
    /// </summary>
    public void PausarJuego()
    {
        Time.timeScale = 0f;
        juegoPausado = true;
        if (ScriptStatic.scripStatic.EnCelular)
        {
            BotonPausa.SetActive(false);
        }

        MenuPausa.SetActive(true);

    }

    public void ReanudarJuego()
    {
        Time.timeScale = 1f;
        juegoPausado = false;
        if (ScriptStatic.scripStatic.EnCelular)
        {
            BotonPausa.SetActive(true);
        }

        MenuPausa.SetActive(false);

    }




    void ColocarCosasNormales(GameObject Obj, float size)
    {

        GameObject objeto = Instantiate(Obj, MousePosition, Quaternion.identity);
        // The Vector2 converts to a Vector3 with z 0, so x and y both take size.
        objeto.transform.localScale = new Vector2(size, size);
    }

    void Removedor()
    {
        MousePos();
        // Only objects tagged as bone parts or as a liquid point react; any other tag, or no
        // collider under the cursor, does nothing.
        Collider2D collider = Physics2D.OverlapPoint(MousePosition);
        if (collider != null)
        {

            string tag = " ";
            if (collider.transform.tag != null)
            {
                tag = collider.transform.tag;
            }
            GameObject objeto = collider.gameObject;
            // Climbs parent links to the root and destroys the whole object; a root more than ten
            // parents up makes the loop log and stop without removing anything.
            if (tag == "Hueso Centro" || tag == "Hueso Cuerda" || tag == "Hueso Pin")
            {
                bool finalizado = false;
                float c = 0;
                while (!finalizado)
                {
                    if (objeto.transform.parent != null)
                    {
                        objeto = objeto.transform.parent.gameObject;
                    }
                    else
                    {

                        Destroy(objeto);
                        GetComponent<Reproductor>().ReproducirAudio(1, 0.6f, true);
                        finalizado = true;

                    }
                    c++;
                    if (c > 10)
                    {
                        Debug.Log("fallo :(");
                        finalizado = true;
                        return;
                    }
                }


            }


            else if (tag == "Punto")
            {
                bool finalizado = false;
                float c = 0;

                while (!finalizado)
                {
                    if (objeto.transform.parent != null)
                    {
                        objeto = objeto.transform.parent.gameObject;

                    }
                    else
                    {
                        GetComponent<Reproductor>().ReproducirAudio(1, 0.6f, true);
                        ScriptStatic.scripStatic.NuevoAgua(objeto, objeto.transform.localScale.y);
                        finalizado = true;

                    }
                    c++;
                    if (c > 10)
                    {
                        Debug.Log("fallo :(");
                        finalizado = true;
                        return;
                    }
                }


            }





        }


    }



    /// <summary>
    /// Hides every hint panel, shows the chosen one, clears the hint button tint, restores button
    /// states and leaves hint mode, so the next click acts normally again.
    /// </summary>
    void ActivarPista(GameObject Pista)
    {
        PistaGeneral.SetActive(false);
        PistaBall.SetActive(false);
        PistaSquare.SetActive(false);
        PistaRope.SetActive(false);
        PistaPin.SetActive(false);
        PistaDust.SetActive(false);
        PistaLiquid.SetActive(false);
        PistaBlackZone.SetActive(false);
        BPista.GetComponent<Image>().color = normal;
        Pista.SetActive(true);
        guiscript.ComprobarBotones();
        hints = false;
    }

    /// <summary>
    /// Toggles hint mode. Entering it enables all buttons so any tool can be clicked for its hint;
    /// leaving it restores the normal button states.
    /// </summary>
    public void activarBoolPista()
    {

        reproductor.ReproducirAudio(1, 0.8f, false);

        if (hints)
        {
            guiscript.ComprobarBotones();
            hints = false;
            ApagarResto();



        }
        else
        {
            hints = true;
            guiscript.ActivarTodosLosBotones();
            ApagarResto();

            // Must follow ApagarResto, which resets this button to white.
            BPista.GetComponent<Image>().color = transparente;

        }



    }

    public void BotonBall()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);


        if (hints)
        {
            ActivarPista(PistaBall);
        }
        else
        {
            // Pressing the active tool's button again turns every mode off.
            if (pBall)
            {
                ApagarResto();
                return;
            }
            else
            {


                // The range follows the play area width: Ancho 20 gives 1 to 10. The range is set
                // before ApagarResto so its reset of the value lands inside the new range.
                slider.maxValue = ScriptStatic.scripStatic.Ancho / 2;
                slider.minValue = ScriptStatic.scripStatic.Ancho / 20;
                bloqSlider("BallSize");


                ApagarResto();
                pBall = true;
                placing = true;
                // The tool bar's child order is fixed for these lookups: 0 ball, 1 square, 2 rope,
                // 3 pin, 4 liquid, 5 dust.
                ListaBotones.transform.GetChild(0).GetComponent<Button>().GetComponent<Image>().color = transparente;

            }
        }


    }



    public void BotonSquare()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);

        if (hints)
        {
            ActivarPista(PistaSquare);
        }
        else
        {
            if (pSquare)
            {
                ApagarResto();
                return;
            }
            else
            {
                slider.maxValue = ScriptStatic.scripStatic.Ancho / 2;
                slider.minValue = ScriptStatic.scripStatic.Ancho / 20;

                bloqSlider("SquareSize");
                ApagarResto();
                pSquare = true;
                placing = true;
                ListaBotones.transform.GetChild(1).GetComponent<Button>().GetComponent<Image>().color = transparente;

                // On the first square selection, the other tips are hidden and the square tip,
                // child 1 of consejos, is shown once.
                if (!consejoSquare)
                {
                    desactivarOtrosConsejos();
                    consejos.transform.GetChild(1).gameObject.SetActive(true);
                    consejoSquare = true;
                }
            }

        }

    }

    /// <summary>
    /// Skips the first Image found, since the search starts at consejos itself. It deactivates
    /// every other active Image below, then fires the "Recalcar" animation trigger.
    /// </summary>
    void desactivarOtrosConsejos()
    {
        Image[] Imagenes = consejos.GetComponentsInChildren<Image>();
        bool ponerActive = false;

        foreach (Image imagen in Imagenes)
        {
            if (ponerActive)
            {
                imagen.gameObject.SetActive(false);
            }
            else
            {
                ponerActive = true;
            }
        }
        consejos.GetComponent<Animator>().SetTrigger("Recalcar");


    }




    public void BotonRope()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);

        if (hints)
        {
            ActivarPista(PistaRope);
        }
        else
        {
            if (pRope)
            {
                ApagarResto();
                return;
            }
            else
            {
                // The rope maximum follows the height, a quarter of Alto, while the minimum still
                // uses Ancho/20.
                slider.maxValue = ScriptStatic.scripStatic.Alto / 4;
                slider.minValue = ScriptStatic.scripStatic.Ancho / 20;
                bloqSlider("RopeSize");
                ApagarResto();
                pRope = true;
                placing = true;
                ListaBotones.transform.GetChild(2).GetComponent<Button>().GetComponent<Image>().color = transparente;

                if (!consejoRope)
                {
                    desactivarOtrosConsejos();
                    consejos.transform.GetChild(2).gameObject.SetActive(true);
                    consejoRope = true;
                }
            }

        }

    }

    public void BotonPin()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);


        if (hints)
        {
            ActivarPista(PistaPin);
        }
        else
        {
            if (pPin)
            {
                ApagarResto();
                return;
            }
            else
            {
                slider.maxValue = ScriptStatic.scripStatic.Ancho / 2;
                slider.minValue = ScriptStatic.scripStatic.Ancho / 20;

                bloqSlider("PinSize");
                ApagarResto();
                pPin = true;
                placing = true;
                ListaBotones.transform.GetChild(3).GetComponent<Button>().GetComponent<Image>().color = transparente;

                if (!consejoPin)
                {
                    desactivarOtrosConsejos();
                    consejos.transform.GetChild(3).gameObject.SetActive(true);
                    consejoPin = true;
                }

            }


        }
    }


    public void BotonLiquido()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);


        if (hints)
        {
            ActivarPista(PistaLiquid);
        }
        else
        {
            if (pLiquid)
            {
                ApagarResto();

                return;
            }
            else
            {
                // Liquid may reach the full width, matching the height cap in BotonColocarLiquido.
                slider.maxValue = ScriptStatic.scripStatic.Ancho;
                slider.minValue = ScriptStatic.scripStatic.Ancho / 20;

                bloqSlider("LiquidSize");
                ApagarResto();
                pLiquid = true;
                placing = true;
                ListaBotones.transform.GetChild(4).GetComponent<Button>().GetComponent<Image>().color = transparente;
            }

        }

    }


    public void BotonPolvo()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);


        if (hints)
        {
            ActivarPista(PistaDust);
        }
        else
        {
            if (pDust)
            {
                ApagarResto();
                return;
            }
            else
            {
                // Dust has no saved size flag: the slider is always usable, with a fixed 1 to 10
                // range set after the reset.
                ApagarResto();

                slider.interactable = true;
                slider.maxValue = 10;
                slider.minValue = 1;

                pDust = true;
                placing = true;
                ListaBotones.transform.GetChild(5).GetComponent<Button>().GetComponent<Image>().color = transparente;
            }

        }

    }

    public void CambioOscuro()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);


        if (hints)
        {
            ActivarPista(PistaBlackZone);
        }
        else
        {
            // The spawn happens only outside "ZonaNegra"; CambioClaro spawns the same prefab only
            // inside that scene, so each button acts in one scene.
            if (SceneManager.GetActiveScene().name != "ZonaNegra")
            {
                Instantiate(ScriptStatic.scripStatic.PelotaQSeAgranda);
            }


        }
    }

    public void CambioClaro()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);


        // In hint mode this button only leaves hint mode, since it has no hint panel of its own.
        if (hints)
        {
            hints = false;
            guiscript.ComprobarBotones();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "ZonaNegra")
            {
                Instantiate(ScriptStatic.scripStatic.PelotaQSeAgranda);
            }


        }

    }

    public void BotonRemover()
    {
        reproductor.ReproducirAudio(1, 0.8f, false);


        if (hints)
        {
            hints = false;
            guiscript.ComprobarBotones();
        }
        else
        {
            // Pressing the remover again turns every mode off; otherwise it becomes the only
            // active mode.
            if (removing)
            {
                ApagarResto();

                return;
            }
            else
            {
                ApagarResto();

                removing = true;
                BRemover.GetComponent<Image>().color = transparente;
            }

        }
    }


    #region funciones
    /// <summary>
    /// Makes the size slider usable only when the named flag is stored as 1; CargarGuardar calls
    /// this again when such a flag changes.
    /// </summary>
    public void bloqSlider(string objeto)
    {


        if (ScriptStatic.scripStatic.cargarGuardar.CargarDato(objeto))
        {
            slider.interactable = true;
        }
        else
        {
            slider.interactable = false;
        }

    }

    public void BotonColocarLiquido(float Altura)
    {


        reproductor.ReproducirAudio(1, 0.8f, false);

        ScriptStatic stc = ScriptStatic.scripStatic;

        float ancho = stc.Ancho;
        if (Altura > ancho)
        {
            Altura = ancho;
        }


        // Example: Ancho 20 and size 6 give scale (20, 6) and centre y = -(20-6)/2 = -7; a height
        // above Ancho is capped, which centres the block at y 0.
        Vector2 escalaAgua = new Vector2(ancho, Altura);

        Vector2 position = new Vector2(0, -((stc.Ancho - Altura) / 2));



        GameObject Agua = Instantiate(stc.Agua, position, Quaternion.identity);

        Agua.transform.localScale = escalaAgua;




    }

    public void BotonBorrarTodo()
    {
        reproductor.ReproducirAudio(2, 0.2f, false);


        if (hints)
        {
            hints = false;
            guiscript.ComprobarBotones();
        }
        else
        {
            // LoadScene completes on a later frame, so the lines below still run before the reload
            // takes effect.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            // Iterating a copy keeps the loop valid even if NuevoAgua changes Aguas; each stored
            // (object, height) pair is passed back.
            List<(GameObject, float)> NuevoLista = new List<(GameObject, float)>(ScriptStatic.scripStatic.Aguas);

            if (NuevoLista.Count > 0)
            {
                foreach ((GameObject, float) tupla in NuevoLista)
                {
                    ScriptStatic.scripStatic.NuevoAgua(tupla.Item1, tupla.Item2);

                }

            }




        }

    }

    public void CambiarIdiomaGeneral()
    {
        if (PlayerPrefs.GetString("Idioma", "EN") == "EN")
        {
            PlayerPrefs.SetString("Idioma", "ES");
        }

        else
        {
            PlayerPrefs.SetString("Idioma", "EN");
        }

        CambiarIdioma();



    }

    /// <summary>
    /// Resets the tool bar to idle: all tool, hint and remover tints go white, every mode flag goes
    /// off, and editing is set true until MousePos recomputes it.
    /// </summary>
    private void ApagarResto()
    {
        foreach (Button BotonDelArray in ListaBotones.GetComponentsInChildren<Button>())
        {
            BotonDelArray.GetComponent<Image>().color = normal;
        }
        BPista.GetComponent<Image>().color = normal;
        BRemover.GetComponent<Image>().color = normal;
        // The slider clamps 1 to its current minimum, and a change fires the listener, so size
        // follows the slider.
        slider.value = 1;
        placing = false;
        removing = false;
        editing = true;
        pBall = false;
        pSquare = false;
        pRope = false;
        pPin = false;
        pLiquid = false;
        pDust = false;
    }

    /// <summary>
    /// Maps the stored code to a child index for hint panels and to a child name ("Ingles" or
    /// "Español") for texts; an unknown code keeps the English values.
    /// </summary>
    public void CambiarIdioma()
    {
        string StIdioma = PlayerPrefs.GetString("Idioma", "EN");

        int NumIdioma = 0;
        string IdiomaLargo = "Ingles";
        if (StIdioma == "EN")
        {
            NumIdioma = 0;
            IdiomaLargo = "Ingles";
        }
        else if (StIdioma == "ES")
        {
            NumIdioma = 1;
            IdiomaLargo = "Español";
        }

        CambiarIdiomaEnPista(PistaGeneral, NumIdioma);
        CambiarIdiomaEnPista(PistaBall, NumIdioma);
        CambiarIdiomaEnPista(PistaSquare, NumIdioma);
        CambiarIdiomaEnPista(PistaRope, NumIdioma);
        CambiarIdiomaEnPista(PistaPin, NumIdioma);
        CambiarIdiomaEnPista(PistaLiquid, NumIdioma);
        CambiarIdiomaEnPista(PistaDust, NumIdioma);
        CambiarIdiomaEnPista(PistaBlackZone, NumIdioma);



        CambiarIdiomaConStringsYHijos(consejos, IdiomaLargo);
        CambiarIdiomaConStringsYHijos(ListaBotones, IdiomaLargo);
        CambiarIdiomaConStringsYHijos(MenuPausa, IdiomaLargo);
        CambiarIdiomaConStrings(Propiedades, IdiomaLargo);
        CambiarIdiomaConStrings(ZonaTest, IdiomaLargo);
        CambiarIdiomaConStrings(BRemover.gameObject, IdiomaLargo);




    }

    private void CambiarIdiomaEnPista(GameObject Pista, int NumId) //0 => Ingles, 1 => Español
    {
        for (int i = 0; i < Pista.transform.childCount; i++)
        {
            Pista.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Each hint panel needs a child at every index that NumId can take.
        Pista.transform.GetChild(NumId).gameObject.SetActive(true);

    }

    /// <summary>
    /// Looks two levels down. Each grandchild with a TMP_Text stays active only when its object
    /// name equals IdiomaLargo; grandchildren without TMP_Text are left alone.
    /// </summary>
    private void CambiarIdiomaConStringsYHijos(GameObject Padre, string IdiomaLargo)
    {
        for (int i = 0; i < Padre.transform.childCount; i++)
        {
            GameObject objeto = Padre.transform.GetChild(i).gameObject;

            for (int j = 0; j < objeto.transform.childCount; j++)
            {
                TMP_Text texto = objeto.transform.GetChild(j).GetComponent<TMP_Text>();

                string IdiomaEnObjeto = objeto.transform.GetChild(j).gameObject.name;
                if (texto != null)
                {


                    if (IdiomaEnObjeto == IdiomaLargo)
                    {
                        objeto.transform.GetChild(j).gameObject.SetActive(true);
                    }
                    else
                    {
                        objeto.transform.GetChild(j).gameObject.SetActive(false);
                    }


                }
            }
        }



    }

    /// <summary>
    /// Same name match as above, applied to the direct children only.
    /// </summary>
    private void CambiarIdiomaConStrings(GameObject Objeto, string IdiomaLargo)
    {
        for (int j = 0; j < Objeto.transform.childCount; j++)
        {
            TMP_Text texto = Objeto.transform.GetChild(j).GetComponent<TMP_Text>();

            string IdiomaEnObjeto = Objeto.transform.GetChild(j).gameObject.name;
            if (texto != null)
            {


                if (IdiomaEnObjeto == IdiomaLargo)
                {
                    Objeto.transform.GetChild(j).gameObject.SetActive(true);
                }
                else
                {
                    Objeto.transform.GetChild(j).gameObject.SetActive(false);
                }


            }
        }


    }


    #endregion
}
