/*
 * Makes a trigger area act as water for sand grains and other rigidbodies. A grain has its
 * Invertidor flipped 2 to 5 ticks after it enters and again after it leaves. ArenasEnAgua toggles
 * with each flip, so it lists grains flipped an odd number of times. Other bodies are slowed on
 * entry, get a mass-based gravity scale while inside, and store the amount to add back on exit.
 * Disabling resets listed grains to 1 and restores the stored gravity.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WaterController : MonoBehaviour
{
    /// <summary>
    /// Each body paired with the value to add back to its gravity scale. Because the entries are
    /// tuples, lookups go by Item1.
    /// </summary>
    private HashSet<(Rigidbody2D, float)> objectsInWater = new HashSet<(Rigidbody2D, float)>();
    private HashSet<GameObject> ArenasEnAgua = new HashSet<GameObject>();
    public Reproductor reproductor;
    /// <summary>
    /// Sound cooldown in seconds, counted down in Update; ultimaV holds the speed of the last
    /// splash.
    /// </summary>
    private float tempAudio;
    private float ultimaV;

    private void OnDisable()
    {
        // Pending flips are cancelled first, so no grain is flipped after the reset.
        StopAllCoroutines();

        foreach (GameObject Pixel in ArenasEnAgua)
        {
            if(Pixel != null) 
                Pixel.GetComponent<ArenaCaida>().Invertidor = 1;
        }

        foreach (var objeto in objectsInWater)
        {
            // Adding the stored difference keeps any change made to the scale while the body was
            // in water.
            if (objeto.Item1 != null)
                objeto.Item1.gravityScale += objeto.Item2;
        }

        ArenasEnAgua.Clear();
        objectsInWater.Clear();
    }

    private void Update()
    {
        if(tempAudio > 0)
        {
            tempAudio -= Time.deltaTime;
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();

        foreach (GameObject Pixel in ArenasEnAgua)
        {
            if (Pixel != null)
                Pixel.GetComponent<ArenaCaida>().Invertidor = 1;
        }

        foreach (var objeto in objectsInWater)
        {
            if (objeto.Item1 != null)
                objeto.Item1.gravityScale += objeto.Item2;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Arena")
        {
            // Lógica para arenas...
            if (gameObject.activeInHierarchy)
            {
                // Random.Range(2,6) on ints gives a delay of 2 to 5 ticks.
                StartCoroutine(InvertirArena(collision.gameObject, Ticker.TiempoDeTicks*Random.Range(2,6)));

                if(tempAudio <= 0)
                {
                    tempAudio = 0.1f;
                    // A grain splash lowers the speed bar, so the next body faster than 0.5 also
                    // makes a sound.
                    ultimaV = 0.5f;
                    reproductor.ReproducirAudio(4, 0.05f, true);
                }
            }
        }
        else
        {
            Rigidbody2D objectRigidbody = collision.GetComponent<Rigidbody2D>();
            // Si el objeto tiene Rigidbody2D, modificaremos su gravedad
            if (objectRigidbody != null)
            {
                float gravedadBase = 6;

                float pesoObjeto = objectRigidbody.mass;
                // Mass above 6 gives positive gravity and mass below 6 gives negative. Mass 20
                // gives 0.7, clamped to 0.5. Mass 1 gives -0.25, tripled below to -0.75, so the
                // body rises. Mass 6 gives 0.
                float aguaGravedad = Mathf.Clamp((pesoObjeto - gravedadBase) * 0.05f, -0.8f, 0.5f);

                // Comprueba si el objeto ya está en la lista de objetos en el agua
                if (!objectsInWater.Any(objeto => objeto.Item1 == objectRigidbody))
                {
                    float vel = objectRigidbody.velocity.magnitude;
                    // Sounds when the cooldown is over and the body moves faster than 0.6, or when
                    // it beats the last splash speed.
                    if ((tempAudio <= 0 && vel > 0.6f) || ultimaV < vel)
                    {
                        ultimaV = vel;
                        float maxVol = 0.3f;
                        // Volume grows with speed up to 0.3; speed 12 gives 0.2.
                        float VolPM = vel / 60;
                        if (VolPM > maxVol) VolPM = maxVol;

                        // Above 30, clip 2 or 3 plays (Random.Range(1,3) gives 1 or 2) at 80%
                        // volume with a 0.2 s cooldown.
                        if (vel > 30)
                        {
                            if(Random.Range(1,3) == 1)
                            {
                                reproductor.ReproducirAudio(2, VolPM * 0.8f, true);
                            }
                            else
                            {
                                reproductor.ReproducirAudio(3, VolPM * 0.8f, true);
                            }
                            tempAudio = 0.2f;
                        }
                        else
                        {
                            reproductor.ReproducirAudio(1, VolPM, true);
                            tempAudio = 0.05f;
                        }
                    }

                    objectRigidbody.velocity *= 0.5f;
                    // Only negative values are tripled, after the clamp, so they can reach -2.4.
                    if(Mathf.Sign(aguaGravedad) < 0) aguaGravedad *= 3;
                    // Añade el objeto a la lista de objetos en el agua y disminuye su gravedad
                    objectsInWater.Add((objectRigidbody, objectRigidbody.gravityScale - aguaGravedad));
                    // The stored value is the original scale minus the water gravity. An original
                    // of 1 with -0.75 stores 1.75, and on exit -0.75 + 1.75 restores 1.
                    objectRigidbody.gravityScale = aguaGravedad;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.tag == "Arena")
        {
            // Lógica para arenas...
            if (gameObject.activeInHierarchy)
            {
                if (tempAudio <= 0)
                {
                    tempAudio = 0.1f;
                    ultimaV = 0.5f;
                    reproductor.ReproducirAudioPitch(5, 0.03f, UnityEngine.Random.Range(0.85f,0.97f));
                }
                // Leaving also flips after a delay, which undoes the flip from entering.
                StartCoroutine(InvertirArena(collision.gameObject, Ticker.TiempoDeTicks * Random.Range(2, 6)));
            }
        }
        else
        {
            Rigidbody2D objectRigidbody = collision.GetComponent<Rigidbody2D>();
            if (objectRigidbody != null)
            {
                // Buscar el objeto en el HashSet y restaurar su gravedad
                bool encontrado = false;
                float aguaGravedad = 0;
                (Rigidbody2D, float) tuplaEncontrada = (null, 0); // Inicializa con valores predeterminados

                // Linear search by body, because the stored value that completes the tuple is not
                // known here.
                foreach (var objeto in objectsInWater)
                {
                    if (objeto.Item1 == objectRigidbody)
                    {
                        encontrado = true;
                        aguaGravedad = objeto.Item2;
                        tuplaEncontrada = objeto;
                        break;
                    }
                }

                // Si el objeto fue encontrado, restaurar su gravedad y eliminarlo del HashSet
                if (encontrado)
                {
                    objectRigidbody.gravityScale += aguaGravedad;
                    objectsInWater.Remove(tuplaEncontrada);
                }
            }
        }
    }

    /// <summary>
    /// The grain may be destroyed during the wait. Every call toggles both Invertidor and the
    /// grain's membership in ArenasEnAgua.
    /// </summary>
    private IEnumerator InvertirArena(GameObject Pixel, float delay)
    {
        yield return new WaitForSeconds(delay);

        if(Pixel != null)
        {
            Pixel.GetComponent<ArenaCaida>().Invertidor = Pixel.GetComponent<ArenaCaida>().Invertidor * -1;

            if (ArenasEnAgua.Contains(Pixel))
                ArenasEnAgua.Remove(Pixel);
            else
                ArenasEnAgua.Add(Pixel);
        }
    }
}
