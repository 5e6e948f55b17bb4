/*
 * Lets the player drag physics objects with the mouse or touch. Each physics step, while the left
 * button is held and the shared colocador has neither pDust nor removing set, it clamps the
 * pointer inside the four walls and picks a grab mode from the tag of the collider under it.
 * Centre, rope and pin bones get a spawned grab object whose HingeJoint2D holds the bone's
 * Rigidbody2D, and that grab object is pushed toward the pointer. Sand gets a see-through copy
 * that follows the pointer. On release, it drops or restores the sand, makes pins solid again,
 * destroys the grab object and clears the mode flags.
 */
using UnityEngine;

public class ArrastrarYTirar2 : MonoBehaviour
{
    private Vector3 MousePosition;
    private Vector3 pos;
    private Vector3 velocidad;
    private GameObject HuesoTocado;
    private Collider2D ColliderTocado;
    private Collider2D Collider;
    private Rigidbody2D rb;
    /// <summary>
    /// agarrado stays true for the whole hold. Cuerda, Pin and Arena record which tag started it.
    /// ReiniciarVariables clears the three mode flags but not agarrado.
    /// </summary>
    private bool agarrado, Cuerda, Pin, Arena;
    public GameObject AgarrePrefab;
    /// <summary>
    /// Grab object made from AgarrePrefab; its HingeJoint2D is connected to the held bone and it is
    /// destroyed on release.
    /// </summary>
    private GameObject Agarre;
    private Color ColorOriginal;

    private ColocarArena colocarArena;
    private Colocador colocador;
    /// <summary>
    /// The sand pixel that was actually touched, kept while its temporary copy is dragged.
    /// </summary>
    private Collider2D ColliderArenaReal;
    public GameObject Paredes;
    private GameObject ParedD, ParedI, Techo, Suelo;
    /// <summary>
    /// Paredes' children are read by position: 0 right wall, 1 left wall, 2 ceiling, 3 floor;
    /// MousePos clamps against these.
    /// </summary>
    void Start()
    {
        ParedD = Paredes.transform.GetChild(0).gameObject;
        ParedI = Paredes.transform.GetChild(1).gameObject;
        Techo = Paredes.transform.GetChild(2).gameObject;
        Suelo = Paredes.transform.GetChild(3).gameObject;
    }
    public MonoBehaviour ScriptParaCuerda;
    private bool ClickDerecho;
    void FixedUpdate()
    {
        // On a phone, a second finger counts as a right click; MoverCuerda reads this flag.
        if(Input.GetMouseButton(1) || ( ScriptStatic.scripStatic.EnCelular && Input.touchCount > 1))
        {
            ClickDerecho = true;
        }
        else
        {
            ClickDerecho = false;
        }
        // Fetched from the shared ScriptStatic on first use rather than in Start.
        if (colocador == null)
        {
            colocador = ScriptStatic.scripStatic.colocador;
        }
        if (Input.GetMouseButton(0) && !colocador.pDust && !colocador.removing)
        {
            MousePos();

            // At most one collider at the clamped point, or null.
            ColliderTocado = Physics2D.OverlapPoint(MousePosition);

            if (ColliderTocado != null || Collider != null)
            {
                // The tag is checked only on the first step of a hold; after that the mode flags
                // decide the behaviour.
                if (!agarrado)
                {
                    if (ColliderTocado.transform.tag == "Hueso Centro")
                    {
                        RellenarVariable();
                        SpawnearJoint();
                        agarrado = true;
                    }
                    else if (ColliderTocado.transform.tag == "Hueso Cuerda")
                    {
                        RellenarVariable();
                        SpawnearJoint();
                        agarrado = true;
                        Cuerda = true;
                    }
                    else if (ColliderTocado.transform.tag == "Hueso Pin")
                    {
                        // Pin is set before SpawnearJoint, which reads it to place the grab object
                        // on the bone instead of at the pointer; the bone turns into a trigger
                        // while held.
                        agarrado = true;
                        Pin = true;
                        RellenarVariable();
                        SpawnearJoint();
                        Collider.isTrigger = true;
                    }
                    else if (ColliderTocado.transform.tag == "Arena")
                    {
                        agarrado = true;
                        // Arena is set before RellenarVariable so it clones the pixel instead of
                        // taking it.
                        Arena = true;
                        RellenarVariable();
                        // Establece el valor de transparencia directamente (0.7f es un ejemplo)
                        float transparencia = 0.7f;
                        // Aplica la transparencia directamente al SpriteRenderer
                        ColorOriginal = ColliderArenaReal.GetComponent<SpriteRenderer>().color;
                        Color color = new Color(ColorOriginal.r, ColorOriginal.g, ColorOriginal.b, transparencia);
                        ColliderArenaReal.GetComponent<SpriteRenderer>().color = color;
                        // The copy's collider and ArenaCaida stay off, so the copy only follows
                        // the pointer until release turns the collider back on.
                        Collider.enabled = false;
                        Collider.gameObject.GetComponent<ArenaCaida>().administrarArena = null;
                        Collider.gameObject.GetComponent<ArenaCaida>().enabled = false;

                    }
                }
                // Also runs on the same step the grab starts.
                if (agarrado)
                {
                    if (Cuerda)
                    {
                        MoverCuerda();
                    }
                    else
                    if (Pin && !Collider.isTrigger)
                    {
                        // A pinned bone whose collider is no longer a trigger loses its grab
                        // object and mode flags.
                        Destroy(Agarre);
                        ReiniciarVariables();
                    }
                    else
                    if (Arena)
                    {
                        // Sand is moved directly, since its copy has no Rigidbody2D.
                        Collider.transform.position = MousePosition;
                    }
                    else
                    if (Agarre != null)
                    {
                        Rigidbody2D rbAgarre = Agarre.GetComponent<Rigidbody2D>();

                        if (Collider != null)
                        {
                            pos = Collider.transform.position;
                        }

                        // This speed closes the gap in one physics step, because Time.deltaTime
                        // inside FixedUpdate is the fixed step: a 0.1 unit gap with a 0.02 s step
                        // gives 5 units/s.
                        velocidad = (MousePosition - Agarre.transform.position) / Time.deltaTime;
                        rbAgarre.velocity = velocidad;
                    }
                }
            }
        }
        else
        {
            if (agarrado)
            {
                if (Pin)
                {
                    if (Collider != null)
                    {
                        // Null-checked because the pinned collider may have been cleared during
                        // the hold.
                        Collider.isTrigger = false;
                    }

                }
                else if (Arena)
                {
                    // The copy's collider is re-enabled before MoverElPixel places the pixel and
                    // destroys the copy.
                    Collider.enabled = true;
                    MoverElPixel();
                }
                Destroy(Agarre);
                agarrado = false;
                ReiniciarVariables();
            }
        }
    }
    /// <summary>
    /// Converts the pointer to world space with z set to 0, using the first touch when two or more
    /// are down. It then clamps x between the left and right walls and y between floor and ceiling.
    /// For example, with the right wall at x = 8, a pointer at 9.5 becomes 8. No clamping happens
    /// until Start has filled ParedD.
    /// </summary>
    private void MousePos()
    {
        MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);
        if(ScriptStatic.scripStatic.EnCelular && Input.touches.Length > 1)
        {
            MousePosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
            MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);
        }
        if (ParedD != null)
        {
            if (ParedD.transform.position.x <= MousePosition.x)
            {
                MousePosition = new Vector3(ParedD.transform.position.x, MousePosition.y, 0);
            }
            else
            if (ParedI.transform.position.x >= MousePosition.x)
            {
                MousePosition = new Vector3(ParedI.transform.position.x, MousePosition.y, 0);
            }
            if (Techo.transform.position.y <= MousePosition.y)
            {
                MousePosition = new Vector3(MousePosition.x, Techo.transform.position.y, 0);
            }
            else
            if (Suelo.transform.position.y >= MousePosition.y)
            {
                MousePosition = new Vector3(MousePosition.x, Suelo.transform.position.y, 0);
            }


        }
    }

    /// <summary>
    /// For sand, HuesoTocado is a copy without a Rigidbody2D, so physics cannot move it. For bones,
    /// it keeps the touched collider and stores its Rigidbody2D in rb for the joint.
    /// </summary>
    private void RellenarVariable()
    {
        // Para que no tome el pixel como Collider, porque si no va a ser muy dificil arrastrarlo, entonces lo guarda y lo pone en el mouse
        if (Arena)
        {
            ColliderArenaReal = ColliderTocado;
            Collider = Instantiate(ColliderArenaReal, MousePosition, Quaternion.identity);
            Collider.transform.name = "Pixel Temporal";

            HuesoTocado = Collider.gameObject;
            Destroy(Collider.transform.GetComponent<Rigidbody2D>());
        }
        else
        {
            Collider = ColliderTocado;
            rb = Collider.transform.GetComponent<Rigidbody2D>();
            HuesoTocado = Collider.gameObject;
        }
    }

    /// <summary>
    /// Rope bones stop being triggers again. Only Collider, rb, pos and the mode flags are cleared;
    /// HuesoTocado and Agarre keep their references.
    /// </summary>
    private void ReiniciarVariables()
    {
        if (Cuerda && Collider != null)
        {
            Collider.isTrigger = false;
        }
        rb = null;
        pos = Vector3.zero;
        Collider = null;
        Cuerda = false; Pin = false; Arena = false;
    }

    /// <summary>
    /// Only a pin without its own HingeJoint2D is grabbed at its own position; everything else is
    /// grabbed at the pointer. AgarrePrefab must carry a HingeJoint2D, and its RomperAgarreAire is
    /// removed from this copy before it is connected to rb.
    /// </summary>
    private void SpawnearJoint()
    {
        if (Collider.transform.GetComponent<HingeJoint2D>() == null && Pin)
        {
            Agarre = Instantiate(AgarrePrefab, Collider.transform.position, Quaternion.identity);
        }
        else
        {
            Agarre = Instantiate(AgarrePrefab, MousePosition, Quaternion.identity);
        }
        HingeJoint2D jointAgarre = Agarre.GetComponent<HingeJoint2D>();


        Destroy(Agarre.GetComponent<RomperAgarreAire>());

        jointAgarre.connectedBody = rb;
    }


    /// <summary>
    /// Drags a rope bone like a normal bone, but with damped speed and with the bone as a trigger.
    /// On a right click, it looks under the pointer for a collider that is not part of the rope. If
    /// one is found, it hinges the bone to it. If not, it leaves a separate grab object holding the
    /// bone where it is. Either way the drag ends.
    /// </summary>
    private void MoverCuerda()
    {
        
        if (Agarre != null && Collider != null)
        {
            Rigidbody2D rbAgarre = Agarre.GetComponent<Rigidbody2D>();

            pos = Collider.transform.position;

            velocidad = (MousePosition - Agarre.transform.position) / Time.deltaTime;

            float MaxVel = 10f;
            // El 15f es la division de la velocidad, para que no arrastre tanto
            float DivVel = 15f;
            // Softens speed beyond ±10 instead of cutting it off; see ComprobarVelMax.
            ComprobarVelMax(MaxVel, DivVel);

            rbAgarre.velocity = velocidad;

            Collider.isTrigger = true;
            if (ClickDerecho)
            {

                MousePos();

                // Every collider under the rope's parent is collected so that the rope's own
                // segments under the pointer are skipped.
                Collider2D[] ColliderCol = Physics2D.OverlapPointAll(MousePosition);
                Collider2D[] CollidersDeLaCuerda = Collider.transform.parent.GetComponentsInChildren<Collider2D>();

                Collider2D Tocado = null;

                bool Romper = true;

                // The first collider that is not part of the rope becomes the attach target.
                foreach (Collider2D col in ColliderCol)
                {
                    bool esParte = false;
                    foreach (Collider2D hijo in CollidersDeLaCuerda)
                    {
                        if (col == hijo)
                        {
                            esParte = true;
                        }
                    }
                    if (!esParte)
                    {
                        Tocado = col;
                        Romper = false;
                        break;
                    }
                }
                if (Tocado != null && !Romper)
                {
                    // A component of the same type as ScriptParaCuerda is added to the bone.
                    Collider.gameObject.AddComponent(ScriptParaCuerda.GetType());

                    HingeJoint2D HuesoNuevo = HuesoTocado.AddComponent<HingeJoint2D>();

                    // The anchor x is 0.25 by default, 0 for "bone_1", and 0.4 for the last bone,
                    // named "bone_" plus the parent's child count (for example "bone_12" with 12
                    // children).
                    float positionAnchorx = 0.25f;
                    float positionAnchory = 0f;
                    // if para que te le aparezca un punto arriba de lo que tocaste, lo pongo a mano ya que estan seteados de una manera rara
                    if (Collider.transform.name == "bone_1")
                    {
                        positionAnchorx = 0;
                    }
                    if(Collider.transform.name == "bone_" + Collider.transform.parent.childCount)
                    {
                        positionAnchorx = 0.4f;
                    }
                    HuesoNuevo.anchor = new Vector2(positionAnchorx, positionAnchory);

                    // If the target has no Rigidbody2D, this is null and Unity pins the joint to a
                    // fixed point in the world.
                    HuesoNuevo.connectedBody = Tocado.transform.GetComponent<Rigidbody2D>();

                    Collider.transform.parent.GetComponent<Reproductor>().ReproducirEnUniversal(2, 0.3f, false);

                    Destroy(Agarre);
                    ReiniciarVariables();
                }
                else
                {
                    //hace un agarre nuevo y le pone el RB que tocaste para que no se le pegue el joint
                    GameObject AgarreNuevo = Instantiate(AgarrePrefab, rb.transform.position, Quaternion.identity);
                    // AgarreNuevo is only held in a local variable, so this script never destroys
                    // it; it keeps its RomperAgarreAire component.
                    HingeJoint2D JointNuevo = AgarreNuevo.GetComponent<HingeJoint2D>();
                    JointNuevo.connectedBody = rb;

                    Collider.transform.parent.GetComponent<Reproductor>().ReproducirEnUniversal(2, 0.3f, false);

                    Destroy(Agarre);
                    ReiniciarVariables();
                }
            }
        }
    }

    /// <summary>
    /// ColocarArena is fetched on first use. It turns its own pointer position into a grid cell. If
    /// ComprobarPixel accepts the cell, the touched pixel is destroyed and a new one is placed
    /// there; otherwise the touched pixel gets its colour back. The dragged copy is destroyed in
    /// both cases.
    /// </summary>
    private void MoverElPixel()
    {
        if (colocarArena == null)
        {
            colocarArena = ScriptStatic.scripStatic.colocarArena;
        }

        Vector2 MousePosition = colocarArena.MousePos();
        Vector2 calculo = colocarArena.CalcularPixel(MousePosition);
        if (colocarArena.ComprobarPixel(calculo))
        {
            Destroy(ColliderArenaReal.gameObject);
            colocarArena.ColocarPixel(calculo);
        }
        else
        {
            ColliderArenaReal.GetComponent<SpriteRenderer>().color = ColorOriginal;

        }
        Destroy(Collider.gameObject);
    }

    /// <summary>
    /// Any component beyond ±MaxVel becomes ±MaxVel plus the component divided by DivVel. For
    /// example, vx = 60 gives 10 + 4 = 14, and vx = -30 gives -10 - 2 = -12. Components within ±10
    /// are unchanged.
    /// </summary>
    private void ComprobarVelMax(float MaxVel, float DivVel)
    {
        if (velocidad.x > MaxVel)
        {
            velocidad = new Vector3(MaxVel + velocidad.x / DivVel, velocidad.y, 0);
        }
        if (velocidad.x < -MaxVel)
        {
            velocidad = new Vector3(-MaxVel + velocidad.x / DivVel, velocidad.y, 0);
        }
        if (velocidad.y > MaxVel)
        {
            velocidad = new Vector3(velocidad.x, MaxVel + velocidad.y / DivVel, 0);
        }
        if (velocidad.y < -MaxVel)
        {
            velocidad = new Vector3(velocidad.x, -MaxVel + velocidad.y / DivVel, 0);
        }
    }
}
