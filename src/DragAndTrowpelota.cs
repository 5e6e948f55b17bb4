using UnityEngine;

// Esta Script sirve para arrastrar y tirar un obj
public class DragAndTrowpelota : MonoBehaviour
{
    private Vector3 MousePosition;
    private Vector3 pos;
    private Vector3 posAnt;
    private CircleCollider2D Collider;
    public Vector3 velocidad, velFinal;
    private bool agarrado;

    /// <summary>
    /// Drags this ball while the button is held over it and throws it with the last measured speed
    /// on release.
    /// </summary>
    void Start()
    {
        Collider = GetComponent<CircleCollider2D>();
        agarrado = false;
    }
    void FixedUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();

            MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            MousePosition = new Vector3(MousePosition.x, MousePosition.y, 0);
            // Checked every step, so the ball can also be picked up when the pointer slides onto
            // it with the button already held.
            if (Collider.OverlapPoint(MousePosition))
            {
                // A new grab measures its speed from where the ball is now, not from an old drag.
                if (!agarrado) posAnt = transform.position;
                rb.isKinematic = true;
                agarrado = true;
            }
            if (agarrado)
            {
                pos = transform.position;

                velocidad = (MousePosition - pos) / Time.deltaTime;
                // Kinematic body moved by velocity, reaching the pointer in one step.
                rb.velocity = velocidad;

                //siempre esta un paso atras, por eso lo guarda y lo *2 para nitidez
                velFinal = ((pos - posAnt) / Time.deltaTime)*2;
                posAnt = transform.position;
            }

        }
        else
        {
            //si estabas agarrado, lo tira.
            if (agarrado)
            {
                Rigidbody2D rb = GetComponent<Rigidbody2D>();
                agarrado = false;
                rb.isKinematic = false;
                // Throw speed comes from actual movement, doubled; e.g. 0.1 units in a 0.02 s step
                // gives 5, thrown at 10.
                rb.velocity = velFinal;
            }
        }
    }
}
