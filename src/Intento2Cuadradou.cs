/*
 * Snaps two squares of matching scale together, and pulls them apart, on a right click or a
 * two-finger touch on mobile. A click on this square looks for the nearest other square sprite. If
 * two facing edges lie within 0.3, it moves this square flush beside that one and joins them with
 * a FixedJoint2D under a shared parent that carries a Reproductor. The joint lives on the clicking
 * square, while the other square lists it in CosasEnganchadas. While linked, MecanicasCuadrado is
 * off; once the link ends, Update turns it back on, leaves the parent and destroys a parent left
 * empty.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class Intento2Cuadradou : MonoBehaviour
{
    Collider2D CollDelOtro;
    Vector3 EsquinaAbajoIzq;
    Vector3 EsquinaArribaDer;
    Vector3 EsquinaArribaIzq;
    Vector3 EsquinaAbajoDer;
    Vector3 EsquinaAbajoIzqColl;
    Vector3 EsquinaArribaDerColl;
    Vector3 EsquinaArribaIzqColl;
    Vector3 EsquinaAbajoDerColl;
    List<(Vector3, Vector3)> Lados;
    List<(Vector3, Vector3)> LadosColl;
    float DistanciaMax;
    /// <summary>
    /// Squares whose FixedJoint2D points at this one; AsignarObjetoEnganchado fills it on the other
    /// side of a join.
    /// </summary>
    List<GameObject> CosasEnganchadas = new List<GameObject>();
    public bool Enganchado;
    /// <summary>
    /// True while this script has MecanicasCuadrado disabled; paired with Enganchado, it makes the
    /// disable and enable steps below run once per change.
    /// </summary>
    bool varCambiadas;
    Vector3 MousePosition;
    Collider2D ColliderTocado;


    public AudioClip EngancharAudio;
    public AudioClip DesengancharAudio;

    public AudioClip ArmarCuadrado;

    /// <summary>
    /// Cooldown in seconds after a join or split; while it is above zero, clicks are ignored and it
    /// counts down instead.
    /// </summary>
    float temp;

    bool ClickDerecho;

    // Update is called once per frame
    void Update()
    {


        //parte camabiada para q se pueda enganchar con el boton celu derecha

        if (Input.GetMouseButton(1) || (ScriptStatic.scripStatic.EnCelular && Input.touchCount > 1)) //es click derecho
        {
            ClickDerecho = true;
        }
        else
        {
            ClickDerecho = false;
        }

        if (Enganchado && !varCambiadas) // cumple todas las condiciones
        {
            transform.GetComponent<MecanicasCuadrado>().enabled = false;
            varCambiadas = true;
        }
        else if ((!Enganchado && varCambiadas) || (transform.GetComponent<FixedJoint2D>() == null && CosasEnganchadas.Count == 0 && varCambiadas))
        {
            // Reached after Desenganchar, or when this square has no joint and nothing lists it,
            // such as a neighbour whose joint to this square was destroyed by this square's
            // Desenganchar.
            transform.GetComponent<MecanicasCuadrado>().enabled = true;
            varCambiadas = false;
            Enganchado = false;
            if (transform.parent != null)
            {
                var Padre = transform.parent.gameObject;
                // Detaching before reading childCount lets the last square out empty the parent,
                // which then plays its sound and is destroyed.
                transform.parent = null;
                if (Padre.transform.childCount == 0)
                {
                    Padre.GetComponent<Reproductor>().ReproducirEnUniversal(2, Padre.GetComponent<CuadradoPadreMecanicas>().VolumenMax, true);
                    Destroy(Padre);
                }
            }
        }

        if (temp <= 0)
        {
            if (ClickDerecho)
            {
                MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (ScriptStatic.scripStatic.EnCelular)
                {
                    MousePosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                }

                MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);
                ColliderTocado = Physics2D.OverlapPoint(MousePosition);
                if (ColliderTocado != null && ColliderTocado.gameObject == gameObject) //si pincho en el cuadrado
                {
                    BuscarCuadradoMasCercano();

                    float MargenError = 0.1f;
                    // Escala is only compared when CollDelOtro is set, and then both scale axes
                    // must be within 0.1 of this square's.
                    Vector2 Escala = Vector2.zero;

                    if (CollDelOtro != null)
                    {
                        Escala = CollDelOtro.transform.localScale;
                    }

                    if (Enganchado == false && CollDelOtro != null && Mathf.Abs(transform.localScale.x - Escala.x) < MargenError && Mathf.Abs(transform.localScale.y - Escala.y) < MargenError)
                    {

                        //set de variables
                        DistanciaMax = 0.3f;
                        CalcularVariables(CollDelOtro);

                        // Opposite sides are stored running in opposite directions, so only facing
                        // sides match. Unit squares at (0,1.05) and (0,0): this bottom edge runs
                        // (-0.5,0.55) to (0.5,0.55), the other's top (0.5,0.5) to (-0.5,0.5);
                        // crossed corner distances are 0.05, below 0.3, so they join.
                        foreach (var lado in Lados)
                        {
                            foreach (var ladoColl in LadosColl)
                            {
                                if (Vector3.Distance(lado.Item1, ladoColl.Item2) < DistanciaMax && Vector3.Distance(lado.Item2, ladoColl.Item1) < DistanciaMax)
                                {
                                    //cambiar pos
                                    CalcularNuevaPos(CollDelOtro.transform.position);

                                    // CalcularNuevaPos has already moved this square flush against
                                    // the other before they are joined.
                                    Enganchar(CollDelOtro.gameObject);
                                }

                            }

                        }
                    }
                    else if (Enganchado && ComprobarPinRope() == false)
                    {
                        // Unhooking requires the click to miss any pin or rope bone under the
                        // cursor, so clicks aimed at those leave the link alone.
                        Desenganchar();
                        return;
                    }


                }
            }


        }
        else
        {
            temp -= Time.deltaTime;
        }




    }
    void BuscarCuadradoMasCercano()
    {

        // Searches a box 1.5 times this square's scale, rotated with it, for the nearest collider
        // whose sprite is named Square.
        float angulo = transform.eulerAngles.z;
        var Colliders = Physics2D.OverlapBoxAll(transform.position, transform.localScale * 1.5f, angulo);


        float DistanciaMasCercana = float.PositiveInfinity;
        // A single hit is treated as no neighbour, and the loop skips this square's own collider.
        if (Colliders.Length > 1)
        {
            foreach (var item in Colliders)
            {
                float DistanciaActual = Vector3.Distance(transform.position, item.transform.position);
                SpriteRenderer Sprite = item.GetComponent<SpriteRenderer>();
                if (item.gameObject != gameObject && DistanciaActual < DistanciaMasCercana && Sprite != null && Sprite.sprite.name == "Square")
                {
                    DistanciaMasCercana = DistanciaActual;
                    CollDelOtro = item;
                }
            }
        }
        else
        {
            CollDelOtro = null;
        }




    }
    /// <summary>
    /// Looks in a square box of side Ancho/100 around the last cursor point for colliders tagged
    /// Hueso Pin or Hueso Cuerda; for example, Ancho 10 gives a box of side 0.1.
    /// </summary>
    bool ComprobarPinRope()
    {
        float angulo = transform.eulerAngles.z;
        var Colliders = Physics2D.OverlapBoxAll(MousePosition, new Vector2(ScriptStatic.scripStatic.Ancho / 100, ScriptStatic.scripStatic.Ancho / 100), angulo);
        foreach (var item in Colliders)
        {
            if (item.transform.tag == "Hueso Pin" || item.transform.tag == "Hueso Cuerda")
            {
                return true;
            }
        }



        return false;
    }
    /// <summary>
    /// Copies the other square's rotation to the transform and the Rigidbody2D, then puts this
    /// centre one full width or height from the other's along the axis with the larger offset.
    /// </summary>
    void CalcularNuevaPos(Vector3 PosDelOtro)
    {
        transform.rotation = CollDelOtro.transform.rotation;
        var rb = transform.GetComponent<Rigidbody2D>();
        rb.rotation = CollDelOtro.transform.GetComponent<Rigidbody2D>().rotation;


        float DistanciaY = PosDelOtro.y - transform.position.y;
        float DistanciaX = PosDelOtro.x - transform.position.x;

        float y;
        float x;
        bool EsVertical;
        // EsVertical is true when the horizontal offset dominates. Example: other at (2,0), this
        // at (0.9,0.2), scale 1: 1.1 beats 0.2, so the result is (1,0,0).
        if (Mathf.Abs(DistanciaX) > Mathf.Abs(DistanciaY))
        {
            EsVertical = true;
        }
        else
        {
            EsVertical = false;
        }

        float Ancho;
        float Alto;
        var angulo = transform.eulerAngles.z;
        if (transform.localScale.x != transform.localScale.y)
        {
            // For non-square shapes turned near 90 or 270 degrees, width and height trade places.
            if (angulo > 45 && angulo < 135 || angulo > 225 && angulo < 315)
            {
                Alto = transform.localScale.x;
                Ancho = transform.localScale.y;

            }
            else
            {
                Ancho = transform.localScale.x;
                Alto = transform.localScale.y;
            }
        }
        else
        {
            Ancho = transform.localScale.x;
            Alto = transform.localScale.y;
        }




        if (EsVertical)
        {
            y = PosDelOtro.y;
            if (DistanciaX > 0)
            {
                x = PosDelOtro.x - Ancho;
            }
            else
            {
                x = PosDelOtro.x + Ancho;
            }
        }
        else
        {
            x = PosDelOtro.x;
            if (DistanciaY > 0)
            {
                y = PosDelOtro.y - Alto;
            }
            else
            {
                y = PosDelOtro.y + Alto;
            }
        }
        transform.position = new Vector3(x, y, 0);
    }
    /// <summary>
    /// Joins the other square's existing parent group. When it has none, creates PadreCuadrado with
    /// an AudioSource, a Reproductor given the three clips and CuadradoPadreMecanicas.
    /// </summary>
    void Enganchar(GameObject Otro)
    {

        Enganchado = true;
        //conectar los dos bordes con un joint
        var _Joint = transform.AddComponent<FixedJoint2D>();
        _Joint.connectedBody = Otro.GetComponent<Rigidbody2D>();
        //generar objeto padre de esos dos cuadrado donde este el reproductor
        if (Otro.transform.parent != null)
        {
            GameObject Padre = Otro.transform.parent.gameObject;
            transform.parent = Padre.transform;
        }
        else
        {


            GameObject Padre = new GameObject("PadreCuadrado");
            transform.parent = Padre.transform;
            Padre.AddComponent<AudioSource>();

            var reproductor = Padre.AddComponent<Reproductor>();
            reproductor.Golpe = EngancharAudio;
            reproductor.AudioEspecial = DesengancharAudio;
            reproductor.Audio1 = ArmarCuadrado;
            Otro.transform.parent = Padre.transform;
            Padre.AddComponent<CuadradoPadreMecanicas>();
        }



        Otro.GetComponent<Intento2Cuadradou>().AsignarObjetoEnganchado(gameObject);

        temp = 0.5f;


    }
    /// <summary>
    /// Removes joints in both directions: joints on listed squares that point here, and this
    /// square's own joint along with its entry in the connected square's list. Update restores
    /// MecanicasCuadrado and the parent on a later frame.
    /// </summary>
    public void Desenganchar()
    {

        if (CosasEnganchadas.Count > 0)
        {
            foreach (var item in CosasEnganchadas)
            {
                var Joint = item.transform.GetComponent<FixedJoint2D>();
                if (Joint.connectedBody == transform.GetComponent<Rigidbody2D>())
                {
                    Destroy(Joint);


                }
            }
        }


        var JointDe = transform.GetComponent<FixedJoint2D>();
        if (JointDe != null)
        {
            JointDe.connectedBody.transform.GetComponent<Intento2Cuadradou>().CosasEnganchadas.Remove(gameObject);
            Destroy(JointDe);
        }

        CosasEnganchadas.Clear();



        Enganchado = false;


        temp = 0.5f;
    }
    /// <summary>
    /// Corners come from the colliders' axis-aligned world bounds, so for rotated squares they are
    /// those of the enclosing box. Each list holds bottom, left, top and right in that order.
    /// </summary>
    void CalcularVariables(Collider2D collision)
    {
        BoxCollider2D bc = transform.GetComponent<BoxCollider2D>();
        EsquinaAbajoIzq = bc.bounds.min;
        EsquinaArribaDer = bc.bounds.max;
        EsquinaArribaIzq = new Vector3(EsquinaAbajoIzq.x, EsquinaArribaDer.y, 0);
        EsquinaAbajoDer = new Vector3(EsquinaArribaDer.x, EsquinaAbajoIzq.y, 0);

        EsquinaAbajoIzqColl = collision.bounds.min;
        EsquinaArribaDerColl = collision.bounds.max;
        EsquinaArribaIzqColl = new Vector3(EsquinaAbajoIzqColl.x, EsquinaArribaDerColl.y, 0);
        EsquinaAbajoDerColl = new Vector3(EsquinaArribaDerColl.x, EsquinaAbajoIzqColl.y, 0);

        Lados = new List<(Vector3, Vector3)>();
        Lados.Add((EsquinaAbajoIzq, EsquinaAbajoDer));
        Lados.Add((EsquinaAbajoIzq, EsquinaArribaIzq));
        Lados.Add((EsquinaArribaDer, EsquinaArribaIzq));
        Lados.Add((EsquinaArribaDer, EsquinaAbajoDer));

        LadosColl = new List<(Vector3, Vector3)>();
        LadosColl.Add((EsquinaAbajoIzqColl, EsquinaAbajoDerColl));
        LadosColl.Add((EsquinaAbajoIzqColl, EsquinaArribaIzqColl));
        LadosColl.Add((EsquinaArribaDerColl, EsquinaArribaIzqColl));
        LadosColl.Add((EsquinaArribaDerColl, EsquinaAbajoDerColl));

    }
    public void AsignarObjetoEnganchado(GameObject objeto)
    {
        if (!Enganchado)
        {
            Enganchado = true;
        }

        CosasEnganchadas.Add(objeto);
    }
}
