/*
 * Lets the player pin an object in place with a right click, or with a second touch on mobile.
 * While its collider is a trigger the pin counts as moving. A click then adds hinge joints, fixing
 * whatever else is under the pointer in place, or just the pin when nothing else is there, and a
 * later click releases it. Contador enforces half a second between changes. The hit-sound cooldown
 * TempAudios also pauses all click handling while it runs.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Assertions;

public class MecanicasPin : MonoBehaviour
{
    /// <summary>
    /// True while hinge joints hold the pin; the joints are kept in Agarre1 and Agarre2.
    /// </summary>
    bool Enganchado;
    /// <summary>
    /// Copies whether the BoxCollider2D is a trigger on each click frame.
    /// </summary>
    bool Moviendose;
    bool TocandoAlgo;

    BoxCollider2D Collider;
    Rigidbody2D RBAgeno;

    Vector3 MousePosition;

    Collider2D ColliderTocado;

    float Contador;


    HingeJoint2D Agarre1;
    HingeJoint2D Agarre2;

    public Reproductor reproductor;
    float TempAudios;
    /// <summary>
    /// Speed measured in the last Update, which OnCollisionEnter2D uses for volume.
    /// </summary>
    float vel;
    bool ClickDerecho;

    private void Update()
    {
        vel = GetComponent<Rigidbody2D>().velocity.magnitude;

        // A held right button, or two or more touches on mobile, counts as the click.
        if (Input.GetMouseButton(1) || ScriptStatic.scripStatic.EnCelular && Input.touchCount > 1)
        {
            ClickDerecho = true;
        }
        else
        {
            ClickDerecho = false;
        }

        if (Contador > 0)
        {
            Contador -= Time.deltaTime;
        }

        if (TempAudios > 0)
        {
            TempAudios -= Time.deltaTime;
        }
        else
        {
            if (ClickDerecho)
            {
                if (Collider == null)
                {
                    Collider = GetComponent<BoxCollider2D>();
                }
                if (Collider.isTrigger)
                {
                    Moviendose = true;
                }
                if (!Collider.isTrigger)
                {
                    Moviendose = false;
                }

                // Pointer position in world space with z forced to 0. On mobile the first touch
                // replaces the mouse.
                MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);

                if (ScriptStatic.scripStatic.EnCelular)
                {
                    MousePosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                    MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);
                }

                Collider2D[] CollidersAhi = Physics2D.OverlapPointAll(MousePosition);

                Collider = transform.GetComponent<BoxCollider2D>();
                ColliderTocado = null;

                bool Esta = false;

                // ColliderTocado ends up as the last collider under the pointer other than the
                // pin's own, and Esta records whether the pin itself is under the pointer.
                foreach (Collider2D collider in CollidersAhi)
                {
                    if (collider != Collider)
                    {
                        ColliderTocado = collider;
                    }
                    else
                    {
                        Esta = true;
                    }
                }

                if (ColliderTocado != null && Moviendose && !Enganchado)
                {
                    // Rope bones, walls and points cannot be grabbed.
                    if (ColliderTocado.transform.tag != "Hueso Cuerda" && ColliderTocado.transform.tag != "Paredes" && ColliderTocado.transform.tag != "Punto")
                    {
                        TocandoAlgo = true;
                        RBAgeno = ColliderTocado.GetComponent<Rigidbody2D>();
                    }
                }
                else
                {
                    TocandoAlgo = false;
                }

                if (!Enganchado && TocandoAlgo && Moviendose)
                {
                    reproductor.ReproducirEnUniversal(2, 0.3f, false);

                    // Agarre1 ties the grabbed body to the pin. Agarre2 has no connected body, so
                    // it holds the pin to a fixed world point.
                    Agarre1 = transform.AddComponent<HingeJoint2D>();
                    Agarre1.connectedBody = RBAgeno;
                    Agarre2 = transform.AddComponent<HingeJoint2D>();

                    Enganchado = true;

                    Collider.isTrigger = false;
                    Moviendose = false;
                    Contador = .5f;
                }
                else if (!Enganchado && Moviendose)
                {
                    // When nothing grabbable is there, a single hinge with no connected body fixes
                    // the pin where it is.
                    reproductor.ReproducirEnUniversal(2, 0.3f, false);

                    Agarre1 = transform.AddComponent<HingeJoint2D>();
                    Enganchado = true;

                    Collider.isTrigger = false;
                    Moviendose = false;
                    Contador = .5f;
                }
                else if (null == ColliderTocado && Enganchado && Contador <= 0 & Esta || Enganchado && RBAgeno != null && ColliderTocado == RBAgeno.transform.GetComponent<BoxCollider2D>() && Vector3.Distance(MousePosition, transform.position) < .5f && Contador <= 0)
                {
                    // A release happens once the cooldown is over, in one of two cases. Either the
                    // pointer is on the pin with nothing else under it, or it is on the grabbed
                    // body within 0.5 units of the pin. Both joints are removed.
                    reproductor.ReproducirEnUniversal(3, 0.3f, false);
                    Destroy(Agarre1);
                    if (Agarre2 != null)
                    {
                        Destroy(Agarre2);
                    }

                    Enganchado = false;

                    Collider.isTrigger = false;
                    Contador = .5f;
                }
                else if (ScriptStatic.scripStatic.EnCelular && Enganchado && Contador <= 0)
                {
                    // On mobile, a touch within 0.5 * Ancho / 10 of the pin also releases it; an
                    // Ancho of 20 gives 1 unit.
                    float Ancho = ScriptStatic.scripStatic.Ancho;

                    float Dist = .5f * (Ancho / 10);
                    if (Vector2.Distance(transform.position, MousePosition) < Dist)
                    {
                        Destroy(Agarre1);
                        if (Agarre2 != null)
                        {
                            Destroy(Agarre2);
                        }

                        Enganchado = false;

                        Collider.isTrigger = false;
                        Contador = .5f;
                    }
                }

                // Clears a trigger state left over when the pin is neither hooked nor moving.
                if (!Enganchado && !Moviendose && Collider.isTrigger)
                {
                    Collider.isTrigger = false;
                }
            }
        }
    }

    /// <summary>
    /// Hit sound volume is the last measured speed divided by 50, capped at 0.3. A speed of 10
    /// gives 0.2, and a speed of 20 is capped to 0.3.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag != "Punto" && TempAudios <= 0)
        {
            float volMax = 0.3f;

            float vol = vel / 50;

            if (vol > volMax)
            {
                vol = volMax;
            }

            if (vel > 0)
            {
                reproductor.ReproducirAudio(1, vol, true);

                // This cooldown also blocks click handling in Update for 0.1 s.
                TempAudios = 0.1f;
            }
        }
    }
}
