/*
 * Once the arena measurements exist, it sets a target scale of 10.5 * Ancho / 10, which is 10.5
 * when Ancho is 10. When its x scale reaches that target, it spawns a PelotaQSeAgranda as its
 * child and saves the BlackZone flag.
 */
using UnityEngine;

public class MuGrande : MonoBehaviour
{
    bool ScaleAjustada;
    bool Spawneo;
    float Scale;

    // Update is called once per frame
    void Update()
    {
        if (!ScaleAjustada)
        {
            if (ScriptStatic.scripStatic.MedidasSacadas == true)
            {
                float Ancho = ScriptStatic.scripStatic.Ancho;

                Scale = 10.5f * (Ancho / 10);
                ScaleAjustada = true;
            }
        }
        else if (transform.localScale.x >= Scale && !Spawneo)
        {  
            GameObject objeto = Instantiate(ScriptStatic.scripStatic.PelotaQSeAgranda, transform.position, Quaternion.identity);
            objeto.transform.parent = transform;
            // Spawneo makes the spawn and the saved flag happen only once.
            Spawneo = true;
            ScriptStatic.scripStatic.cargarGuardar.GuardarDato("BlackZone", true);
        }
    }
}
