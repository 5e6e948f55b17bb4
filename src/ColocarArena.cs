using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Paints sand with the left button and erases with the right button, a two-finger touch or the
/// left button in removing mode, over a square grid of PixelesPorLado by PixelesPorLado cells.
/// </summary>
public class ColocarArena : MonoBehaviour
{
    [Range(10,100)]
    public int PixelesPorLado; //Pixeles que tendran la arena de lado
    private Colocador colocador; //Referencia al colocador
    public float tamañoPixel; //Pixel en el que guardaremos el tamaño de lado de el pixel
    private float screenWidth; //la medida del ancho de pantalla
    private Vector2 MousePosition; //Donde tenemos el puntero
    public bool VariablesCalculadas = false;
    public GameObject Pixel;
    private float temp;
    private bool tempBool = false;
    private bool nosepuede = false;
    Vector2 UltimoPixelMouse;
    public AudioClip DustGolpe;
    bool ClickDerecho;
    public GameObject PadreArena;
    float Ancho;
    private float tempaudio;
    private void Update()
    {
        // A second finger on a phone counts as the right button, so a two-finger touch erases
        // instead of paints.
        if(Input.GetMouseButton(1) || (ScriptStatic.scripStatic.EnCelular && Input.touchCount > 1))
        {
            ClickDerecho = true;
        }
        else
        {
            ClickDerecho = false;
        }

        if (tempaudio > 0)
        {
            tempaudio -= Time.deltaTime;
        }
        
        if (colocador == null)
        {
            colocador = ScriptStatic.scripStatic.colocador;
        }
        
        // Recomputed when the width is unknown or PixelesPorLado changed, so that tamañoPixel
        // always equals the full width divided by the cells per side. For example, a width of 10
        // with 50 cells per side gives 0.2.
        if(screenWidth == 0 || tamañoPixel != screenWidth / PixelesPorLado)
        {
            Ancho = ScriptStatic.scripStatic.Ancho / 2;
            screenWidth = Ancho * 2; 
            tamañoPixel = screenWidth / PixelesPorLado;
        }

        if((colocador.pDust || colocador.removing) && Time.timeScale > 0)
        {

            if(colocador.pDust)
            {
                // If the parent object was destroyed, the flag is cleared so the next click builds
                // a new parent.
                if(PadreArena == null && VariablesCalculadas)
                {
                    VariablesCalculadas = false;
                }

                if (Input.GetMouseButton(0) && !ClickDerecho)
                {
                    if (!VariablesCalculadas) //si son distintas empezamos a realizar los calculos
                    {
                        CalcularVariables();
                    }
                    else
                    {

                        MousePosition = MousePos(); //recojemos la posicion del raton
                        if (!nosepuede)
                        {
                            

                            Vector2 PixelPonerArena = CalcularPixel(MousePosition);

                            // Holding still on the same cell starts a 0.3 second wait once. Moving
                            // to a new cell resets the wait so drags paint at once. After the
                            // first placement tempBool stays true, so the wait is never armed
                            // again.
                            if (UltimoPixelMouse == PixelPonerArena && !tempBool)
                            {
                                temp = 0.3f;
                                tempBool = true;
                            }
                            else
                            {
                                UltimoPixelMouse = PixelPonerArena;
                                temp = 0;
                            }

                            if(temp > 0)
                            {
                                temp -= Time.deltaTime;
                                Debug.Log(temp);
                            }
                            else
                            {
                                tempBool = true;
                                
                                ColocarPixel(PixelPonerArena); //colocamos el pixel
                            // Size 1 places only the centre. Each further step of size adds a ring
                            // of radius a around it.
                            if(colocador.size > 1) // si el tamaño es mayor a 1 entonces empezamos a colocarlos en circulo
                            {
                                    int a = 0; //Radio del circulo que estamos colocando
                                    int b = 0; //Distancia en el eje X del centro al pixel en el que estamos
                                    
                                    int bvalor = 0;

                                    
                                    for (int i = 1; i < colocador.size; i++) //////////////////////// sondea uno abajo, uno arriba, arriba derecha, derecha, y asi
                                    {
                                        a++;
                                        bvalor++;


                                        // For radius a, the loop walks b from a-1 down to 1 while
                                        // bvalor rises from 1. Each pair is mirrored into all four
                                        // quadrants. The four axis cells at distance a are placed
                                        // once b reaches 0. For example, a=2 places (±1,±1), then
                                        // (±2,0) and (0,±2).
                                        b = a-1;
                                        bvalor = 1;
                                            bool anilloCompleto = false;
                                        while(!anilloCompleto) //Calculos para realizar un circulo de píxeles
                                        {
                                            // Radius 1 has no diagonal cells, so only its four
                                            // axis cells are placed.
                                            if (a != 1 && b != a)
                                            {
                                                ColocarPixel(PixelPonerArena + new Vector2(b, bvalor)); //colocamos el pixel de arriba a la derecha
                                                ColocarPixel(PixelPonerArena + new Vector2(-b, bvalor)); //colocamos el pixel de arriba a la izquierda
                                                ColocarPixel(PixelPonerArena + new Vector2(b , -bvalor));
                                                ColocarPixel(PixelPonerArena + new Vector2(-b , -bvalor));
                                            }


                                            b -= 1;
                                            bvalor += 1;
                                            if (b <= 0)
                                            {
                                                b = a;
                                                bvalor = a;
                                                ColocarPixel(PixelPonerArena + new Vector2(b, 0)); //colocamos el pixel de la derecha
                                                ColocarPixel(PixelPonerArena + new Vector2(-b, 0)); //colocamos el pixel de la izquierda
                                                ColocarPixel(PixelPonerArena + new Vector2(0, bvalor)); //colocamos el pixel de arriba
                                                ColocarPixel(PixelPonerArena + new Vector2(0, -bvalor)); //colocamos el pixel de abajo
                                                anilloCompleto = true;
                                            }
                                            
                                        }
                                    }
                            }
                            }
                         


                        }
                    }
                }


            }



            // Not nested under pDust, so the right button can erase while painting mode is active.
            if (ClickDerecho || (Input.GetMouseButton(0) && colocador.removing))
            {

                if (!VariablesCalculadas) 
                {
                    CalcularVariables();
                }
                else
                {

                    MousePosition = MousePos(); //recojemos la posicion del raton
                    if (!nosepuede)
                    {


                        Vector2 PixelABorrar = CalcularPixel(MousePosition);

                       

                        

                        if (UltimoPixelMouse == PixelABorrar && !tempBool)
                        {
                            temp = 0.3f;
                            tempBool = true;
                        }
                        else
                        {
                            UltimoPixelMouse = PixelABorrar;
                            temp = 0;
                        }

                        if (temp > 0)
                        {
                            temp -= Time.deltaTime;
                            Debug.Log(temp);
                        }
                        else
                        {
                            tempBool = true;

                            QuitarPixel(PixelABorrar); //quitamos el pixel
                            if (colocador.size > 1) // si el tamaño es mayor a 1 entonces empezamos a quitarlos en circulo
                            {
                                int a = 0; //Radio del circulo que estamos quitando
                                int b = 0; //Distancia en el eje X del centro al pixel en el que estamos

                                int bvalor = 0;


                                // Same ring walk as painting, so the erased shape matches the
                                // painted brush.
                                for (int i = 1; i < colocador.size; i++) //////////////////////// sondea uno abajo, uno arriba, arriba derecha, derecha, y asi
                                {
                                    a++;
                                    bvalor++;


                                    b = a - 1;
                                    bvalor = 1;
                                    bool anilloCompleto = false;
                                    while (!anilloCompleto) //Calculos para realizar un circulo de píxeles
                                    {
                                        if (a != 1 && b != a)
                                        {
                                            QuitarPixel(PixelABorrar + new Vector2(b, bvalor)); //quitamos el pixel de arriba a la derecha
                                            QuitarPixel(PixelABorrar + new Vector2(-b, bvalor)); //quitamos el pixel de arriba a la izquierda
                                            QuitarPixel(PixelABorrar + new Vector2(b, -bvalor));
                                            QuitarPixel(PixelABorrar + new Vector2(-b, -bvalor));
                                        }


                                        b -= 1;
                                        bvalor += 1;
                                        if (b <= 0)
                                        {
                                            b = a;
                                            bvalor = a;
                                            QuitarPixel(PixelABorrar + new Vector2(b, 0)); //quitamos el pixel de la derecha
                                            QuitarPixel(PixelABorrar + new Vector2(-b, 0)); //quitamos el pixel de la izquierda
                                            QuitarPixel(PixelABorrar + new Vector2(0, bvalor)); //quitamos el pixel de arriba
                                            QuitarPixel(PixelABorrar + new Vector2(0, -bvalor)); //quitamos el pixel de abajo
                                            anilloCompleto = true;
                                        }

                                    }
                                }
                            }
                        }



                    }
                }
            }


        }

        

        

    }
    /// <summary>
    /// Only builds a new parent when not removing, so erasing never creates an empty arena. Sets
    /// VariablesCalculadas, which all other methods check before drawing.
    /// </summary>
    private void CalcularVariables()
    {
        if(!colocador.removing)
        {
            PadreArena = new GameObject("Arena");
            PadreArena.AddComponent<AdministrarArena>();
            PadreArena.GetComponent<AdministrarArena>().VariablesIniciales(PixelesPorLado,tamañoPixel); // le pasamos el valor de los pixeles por lado
            PadreArena.AddComponent<AudioSource>();
            PadreArena.AddComponent<Reproductor>().Golpe = DustGolpe;
            VariablesCalculadas = true;
        }

    }

    /// <summary>
    /// Converts the pointer to grid space with the origin at the bottom-left corner, in the range 0
    /// to 2*Ancho. On a phone with two touches it uses the first touch. When the pointer leaves the
    /// square it clamps to 0.1 inside the edge and sets nosepuede, so callers skip the frame.
    /// </summary>
    public Vector2 MousePos()
    {

        MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition); //ponemos la posicion del mouse adaptado a la ventana del juego

        if (ScriptStatic.scripStatic.EnCelular && Input.touches.Length > 1)
        {
            MousePosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
        }
        
        // Ancho is normally half the width from Update. The full width here is only a fallback if
        // Update has not run yet.
        if(Ancho == 0)
        {
            Ancho = ScriptStatic.scripStatic.Ancho;
        }

        nosepuede = false;

        float MousePositionPositivoNegativoX; //El X de la posición corregido para no salir de el limite

        if (MousePosition.x >= Ancho) //Hacemos que no se pueda poner fuera del cuadrado
        {
            MousePositionPositivoNegativoX = Ancho - 0.1f;
            nosepuede = true;
        }
        else if (MousePosition.x <= -Ancho)
        {
            MousePositionPositivoNegativoX = -Ancho + 0.1f;
            nosepuede = true;
        }
        else
        {
            MousePositionPositivoNegativoX = MousePosition.x;
        }



        float MousePositionPositivoNegativoY;  //El Y de la posición corregido para no salir de el limite

        if (MousePosition.y >= Ancho) //Hacemos que no se pueda poner fuera del cuadrado
        {
            MousePositionPositivoNegativoY = Ancho - 0.1f;
            nosepuede = true;
        }
        else if (MousePosition.y <= -Ancho)
        {
            MousePositionPositivoNegativoY = -Ancho + 0.1f;
            nosepuede = true;
        }
        else
        {
            MousePositionPositivoNegativoY = MousePosition.y;
        }

        return new Vector3(MousePositionPositivoNegativoX + Ancho, MousePositionPositivoNegativoY + Ancho, 0); //ponemos la posicion del mouse adaptado a la ventana del juego
    }

    public void ColocarPixel(Vector2 Ubicacion)
    {
        if(!VariablesCalculadas) //comprovamos si las variables se han calculado, si no, lo hacemos
        {
            CalcularVariables();
        }


        // Grid cells are 1-based, from 1 to PixelesPorLado on each axis. Cells outside come from
        // brush rings crossing the border and are ignored.
        if ((!(Ubicacion.x > PixelesPorLado) && !(Ubicacion.y > PixelesPorLado)) && !(Ubicacion.x <= 0) && !(Ubicacion.y <= 0)) //comprobamos si el pixel a colocar da error
        {

            int NumPixeles = CalcularNumPixel(Ubicacion); //calculamos la posición en i apuntaremos al pixel deseado
            if (PadreArena != null) //ponemos un pixel en la posicion 
            {
                if (PadreArena.GetComponent<AdministrarArena>().PixelesColocados[NumPixeles] == null) //comprobamos si en esa posicion no hay pixel para colocar, si ya hay un pixel no hacemos nada.
                {
                    // Converts a 1-based cell back to its world-space centre. For example, with
                    // tamañoPixel 0.2 and Ancho 5, cell (1,1) maps to (-4.9,-4.9).
                    Vector2 UbicacionReal = new Vector2(Ubicacion.x * tamañoPixel - (tamañoPixel / 2) - Ancho, Ubicacion.y * tamañoPixel - (tamañoPixel / 2) - Ancho); //calculamos la ubicacion en el juego a donde iria este pixel

                    GameObject PixelColocado = Instantiate(Pixel, UbicacionReal, Quaternion.identity);
                    PixelColocado.transform.localScale = new Vector2(tamañoPixel, tamañoPixel);
                    // The object name is the array index, so a pixel can be matched to its slot.
                    PixelColocado.name = NumPixeles.ToString(); //añadimos el nombre a el pixel
                    PixelColocado.transform.parent = PadreArena.transform;


                    PadreArena.GetComponent<AdministrarArena>().PixelesColocados[NumPixeles] = PixelColocado;
                   

                }
            }
            else
            {
                // The parent was lost, so it is rebuilt and this one placement is skipped.
                CalcularVariables();
            }

        }




    }

    public void QuitarPixel(Vector2 Ubicacion)
    {
        
        if (PadreArena != null)
        {
            int NumPixeles = CalcularNumPixel(Ubicacion); //calculamos la posición en i apuntaremos al pixel deseado

            if ((!(Ubicacion.x > PixelesPorLado) && !(Ubicacion.y > PixelesPorLado)) && !(Ubicacion.x <= 0) && !(Ubicacion.y <= 0))  //comprobamos si el pixel a quitar da error
            {
                if (PadreArena.GetComponent<AdministrarArena>().PixelesColocados[NumPixeles] != null) //comprobamos si hay algo que borrar, antes de ejecutar esto
                {
                    // Limits the erase sound to once every 0.05 seconds, so a wide brush does not
                    // play one sound per pixel.
                    if (tempaudio <= 0)
                    {
                        tempaudio = 0.05f;
                        ScriptStatic.scripStatic.GetComponent<Reproductor>().ReproducirAudio(1, 0.2f, true);
                    }

                    Destroy(PadreArena.GetComponent<AdministrarArena>().PixelesColocados[NumPixeles].gameObject); //destruimos el pixel en esta posicion
                }
            }
        }
    }

    public Vector2 CalcularPixel(Vector2 Ubicacion)
    {
        if (!VariablesCalculadas) //comprovamos si las variables se han calculado, si no, lo hacemos
        {
            CalcularVariables();
        }



        // Maps a grid-space position to a 1-based cell. For example, 0.45 with size 0.2 gives
        // floor(2.25)+1 = 3.
        int PixelX = Mathf.FloorToInt(Ubicacion.x / tamañoPixel) + 1;
        int PixelY = Mathf.FloorToInt(Ubicacion.y / tamañoPixel) + 1;

        return new Vector2(PixelX, PixelY);
    }

    /// <summary>
    /// Row-major index from 0. For example, with 50 per side, cell (3,2) gives (2-1)*50+3-1 = 52.
    /// </summary>
    private int CalcularNumPixel(Vector2 UbicacionPixel)
    {
        int PixelALlamar = Mathf.RoundToInt((UbicacionPixel.y - 1) * PixelesPorLado + (UbicacionPixel.x)) - 1;
        return PixelALlamar;
    }

    /// <summary>
    /// Returns true when the cell is empty. The cell must be in range and PadreArena must exist.
    /// </summary>
    public bool ComprobarPixel(Vector2 UbicacionPixel)
    {
        int NumPixeles = Mathf.RoundToInt((UbicacionPixel.y - 1) * PixelesPorLado + (UbicacionPixel.x)) - 1;
        if (PadreArena.GetComponent<AdministrarArena>().PixelesColocados[NumPixeles] != null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }


}
