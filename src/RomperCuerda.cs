/*
 * Breaks a rope of child bones into loose pins when it stays stretched. Update scans neighbouring
 * bones, and once a gap passes DistanciaMax it watches that pair. If gaps above two thirds of that
 * limit last a total of 0.75 seconds, it plays a sound, and 0.2 seconds later romperCuerda
 * replaces every bone with a Pin and destroys the rope. If no gap stays above the lower limit for
 * half a second, watching stops and the timers reset.
 */
using UnityEngine;

public class RomperCuerda : MonoBehaviour
{
    GameObject[] Huesos;
    float DistanciaMax;
    float contador;
    float contador2;
    bool Parar;
    bool ChekearHueso;
    int HuesoARevisar;

    Vector2 EscalaInicial;
    void Update()
    {
        // DistanciaMax doubles as the setup flag, so setup runs on the first Update.
        if (DistanciaMax == 0)
        {
            RellenarVariables();
        }
        if (!ChekearHueso)
        {
            // When several gaps are over the limit, the last one scanned becomes the watched pair.
            for (int i = 0; i < Huesos.Length - 1; i++)
            {
                if (Vector3.Distance(Huesos[i].transform.position, Huesos[i + 1].transform.position) > DistanciaMax)
                {

                    RevisarHueso(i);

                }
            }
        }
        else //RevisarHuesos
        {
            if (Vector3.Distance(Huesos[HuesoARevisar].transform.position, Huesos[HuesoARevisar + 1].transform.position) > DistanciaMax/1.5f) //Ta estirando todo 
            {
                if (contador >= 0.75f && !Parar)
                {
                    GetComponent<Reproductor>().ReproducirEnUniversal(3,0.6f, false);
                    // Invoke finds the method by its name string, so renaming romperCuerda stops
                    // the rope from breaking.
                    Invoke("romperCuerda", 0.2f);
                    Parar = true;



                }
                else
                {
                    contador += Time.deltaTime;
                }
            }
            else //no colgo tan cuerda
            {
                bool Terminar = false;
                float TiempoActual = Time.time;
                for (int i = 0; i < Huesos.Length - 1; i++)
                {
                    if (!Terminar && Vector3.Distance(Huesos[i].transform.position, Huesos[i + 1].transform.position) > DistanciaMax / 1.5f)
                    {
                        RevisarHueso(i);
                        Terminar = true;
                        contador += TiempoActual - Time.time;
                    }
                }
                if (Terminar == false)
                {
                    if (contador2 < 0.5f)
                    {
                        contador2 += Time.deltaTime;
                    }
                    else
                    {
                        ChekearHueso = false;
                        contador2 = 0;
                        contador = 0;
                    }
                }


            }
        }

    }
    void RellenarVariables()
    {
        Huesos = new GameObject[transform.childCount];
        EscalaInicial = transform.localScale;
        for (int i = 0; i < transform.childCount; i++)
        {
            Huesos[i] = transform.GetChild(i).gameObject;
        }
        // Example: scale 1 and Ancho 10 give a limit of 1.85 and a watch threshold of about 1.23.
        DistanciaMax = 1.85f * transform.localScale.x * (ScriptStatic.scripStatic.Ancho/10);

        if (transform.localScale.x != 1)
        {
            ScriptStatic.scripStatic.cargarGuardar.GuardarDato("RopeSize", true);
        }
    }
    void RevisarHueso(int i)
    {


        ChekearHueso = true;
        HuesoARevisar = i;


    }
    void romperCuerda()
    {
        for (int i = 0; i < Huesos.Length; i++)
        {
            var pin = Instantiate(ScriptStatic.scripStatic.Pin, Huesos[i].transform.position, Huesos[i].transform.rotation);
            pin.transform.localScale = gameObject.transform.localScale;
            // Random.Range with integers excludes the upper end, so each axis gets -5 to 4 added
            // to the bone's velocity.
            pin.transform.GetComponent<Rigidbody2D>().velocity = Huesos[i].transform.GetComponent<Rigidbody2D>().velocity + new Vector2(Random.Range(-5, 5), Random.Range(-5, 5));
            pin.transform.localScale = EscalaInicial;
        }

        
            ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Pin", true);
        
        if (transform.localScale.x != 1)
        {
            ScriptStatic.scripStatic.cargarGuardar.GuardarDato("PinSize", true);
        }
        Destroy(gameObject);


    }
}
