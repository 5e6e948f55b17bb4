/*
 * Destroys this grabbing object, releasing what its HingeJoint2D holds, in two cases. One is a
 * right click or two-finger touch on the held body after a half-second delay; the other is the
 * joint losing its connected body. Each release plays a sound through the held body's parent's
 * Reproductor.
 */
using UnityEngine;

public class RomperAgarreAire : MonoBehaviour
{
    Vector3 MousePosition;
    Collider2D ColliderTocado;

    bool ConectadoAAlgo;



    float contador;


    GameObject Cuerda;
    bool ClickDerecho;

    void Update()
    {
        // Le tomamos click derecho o click con dos celular
        if (Input.GetMouseButton(1) || (ScriptStatic.scripStatic.EnCelular && Input.touchCount > 1)) // click derecho
        {
            ClickDerecho = true;
        }
        else
        {
            ClickDerecho = false;
        }


        if (contador < 0.5f)
        {
            contador += Time.deltaTime;
        }
        else
        {
            //si aprieta el click derecho
            if (ClickDerecho && transform.GetComponent<HingeJoint2D>().connectedBody != null) // click derecho
            {
                MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);

                if (ScriptStatic.scripStatic.EnCelular)
                {
                    MousePosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);

                    MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);
                }
                ColliderTocado = Physics2D.OverlapPoint(MousePosition);
                Cuerda = transform.GetComponent<HingeJoint2D>().connectedBody.gameObject;
                if (ColliderTocado == Cuerda.GetComponent<Collider2D>())// si cliqueo en la collider de lo que se conecto
                {
                    // Destroy is deferred to the end of the frame, so the sound call after it
                    // still runs.
                    Destroy(gameObject);

                    Cuerda.transform.parent.GetComponent<Reproductor>().ReproducirEnUniversal(4, 0.2f, false);

                }
                else if (ScriptStatic.scripStatic.EnCelular)
                {
                    // Touch fallback when the finger misses the collider: a radius of Ancho/20
                    // around the held body's centre, for example 0.5 when Ancho is 10.
                    float Radio = 0.5f * (ScriptStatic.scripStatic.Ancho / 10);
                    if (Vector2.Distance(Cuerda.transform.position,MousePosition) < Radio)
                    {
                        Destroy(gameObject);

                        Cuerda.transform.parent.GetComponent<Reproductor>().ReproducirEnUniversal(4, 0.2f, false);
                    }
                }


            }
        }
        // Runs every frame; Cuerda is only set once a click has been handled, so a release by this
        // path before any click plays no sound.
        if (transform.GetComponent<HingeJoint2D>().connectedBody == null)
        {
            Destroy(gameObject);
            if (Cuerda != null)
            {
                Cuerda.transform.parent.GetComponent<Reproductor>().ReproducirEnUniversal(4, 0.2f, false);
            }
        }


    }
}
