/*
 * Lets a water point react when something enters its trigger. A sand grain still moving
 * (CantRevisiones 0) sets the point's vertical speed to three times the grain's y scale, downward
 * for a falling grain and upward for a rising one. Any other rigidbody hands over its own vertical
 * speed.
 */
using UnityEngine;

public class EmpujarCadaPunto : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Rigidbody2D rb;
        rb = GetComponent<Rigidbody2D>();
        float vel;

        if (collision.transform.tag == "Arena")
        { 
            if (collision.GetComponent<ArenaCaida>().CantRevisiones < 1)

            {
                if(collision.GetComponent<ArenaCaida>().Invertidor == 1)
                {
                    vel = -collision.transform.localScale.y;
                }
                else
                {
                    vel = collision.transform.localScale.y;
                }
                rb.velocity = new Vector3(0, vel * 3, 0) ;
            }
        }
        else if (collision.transform.GetComponent<Rigidbody2D>() != null)
        {
            vel = collision.transform.GetComponent<Rigidbody2D>().velocity.y;
            rb.velocity = new Vector3(0, vel, 0);
        }
    }
}
