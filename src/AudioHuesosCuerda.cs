/*
 * Plays a hit sound through the parent's Reproductor when this bone collides while moving faster
 * than 0.5. Objects tagged Punto or Arena are ignored, and a 0.3-second cooldown separates sounds.
 */
using UnityEngine;

public class AudioHuesosCuerda : MonoBehaviour
{
    float temp;
    void Update()
    {
        if (temp > 0)
        {
            temp -= Time.deltaTime;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (transform.GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f && temp <= 0 && collision.transform.tag != "Punto" && collision.transform.tag != "Arena")
        {
            temp = 0.3f;
            float maxVol = 0.5f;
            // Volume scales with speed: speed 10 gives 0.25, and speed 30 gives 0.75, which is
            // capped to 0.5.
            var volumenCalculado = transform.GetComponent<Rigidbody2D>().velocity.magnitude / 40;
            if (volumenCalculado > maxVol)
            {
                volumenCalculado = maxVol;
            }
            transform.parent.GetComponent<Reproductor>().ReproducirAudio(1, volumenCalculado, true);
        }
        


    }

}
