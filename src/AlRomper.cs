/*
 * After a one-second delay, a held right click on this object's own collider cuts it loose: it
 * destroys each HingeJoint2D here whose connected body is not one of the rigidbodies under the
 * parent, plays a sound through the parent's Reproductor, then removes this component so the cut
 * happens once.
 */
using UnityEngine;

public class AlRomper : MonoBehaviour
{
    Vector3 MousePosition;
    Collider2D ColliderTocado;

    bool ConectadoAAlgo;


    float contador;

    void Update()
    {
        if (contador < 1)
        {
            contador += Time.deltaTime;
        }
        else
        {
            if (Input.GetMouseButton(1)) // click derecho
            {
                MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);

                ColliderTocado = Physics2D.OverlapPoint(MousePosition);

                if (ColliderTocado == transform.GetComponent<Collider2D>())
                {

                    var Juntas = transform.GetComponents<HingeJoint2D>();
                    var Rigidbodys = transform.parent.GetComponentsInChildren<Rigidbody2D>();
                    foreach (var item in Juntas)
                    {
                        // The flag ends true only if the connected body matches none of the
                        // parent's rigidbodies. A joint to a sibling bone hits the break as false
                        // and is kept, while a joint to an outside body or to no body is
                        // destroyed.
                        ConectadoAAlgo = false;
                        foreach (var Rb in Rigidbodys)
                        {
                            if (item.connectedBody == Rb)
                            {
                                ConectadoAAlgo = false;
                                break;

                            }
                            else
                            {
                                ConectadoAAlgo = true;
                            }
                        }
                        if (ConectadoAAlgo)
                        {
                            Destroy(item);
                        }

                    }

                    transform.parent.GetComponent<Reproductor>().ReproducirEnUniversal(4, 0.2f, false);



                    Destroy(this);
                }

            }
        }

    }
}
