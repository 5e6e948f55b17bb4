/*
 * Squashes a loose square after a hard wall hit and, on the third squash, turns it into a rope.
 * Update tracks peak speed. When the square touches a Paredes object at or above VelAchatar, it
 * resizes over Tiempo seconds while snapped to an axis and driven along it, and AchatadoUnaVez
 * picks the proportions. Collisions also play sounds sized by that peak speed.
 */
using UnityEngine;

public class MecanicasCuadrado : MonoBehaviour
{
    float VelAchatar;
    float Contador;
    float temp;
    float Tiempo;

    float tempSalvador;
    Rigidbody2D Rb;
    bool Choco;
    int AchatadoUnaVez;
    bool Achatar;
    bool Calculado;
    bool NoPermito;
    Quaternion RotNueva;
    Vector3 PosNueva;
    Vector2 VelDeImpacto;
    Vector2 TamañoInicial;
    Vector2 TamañoFinal;
    Vector2 Crecimiento;
    public Vector2 EscalaInicial;

    Reproductor reproductor;
    float tempaudio;
    float volumen;

    void Update()
    {

        if (Contador > 0)
        {
            Contador -= Time.deltaTime;
        }



        if (tempaudio > 0)
        {
            tempaudio -= Time.deltaTime;
        }

        // Rb doubles as the first-run flag: setup happens on the first Update, which is also when
        // EscalaInicial is captured for the rope spawned later.
        if (Rb == null)
        {
            reproductor = transform.GetComponent<Reproductor>();
            volumen = 0.4f;
            VelAchatar = 80;
            if (ScriptStatic.scripStatic.EnCelular)
            {
                VelAchatar = 40;
            }

            Rb = GetComponent<Rigidbody2D>();

            Tiempo = 0.1f;


            EscalaInicial = transform.localScale;


        }

        if (Contador <= 0 || (tempSalvador > 0 && Contador <= 0))
        {

            // The peak is held for 0.05 seconds after the body slows, so the speed from just
            // before a hit stays available to the squash check and the impact sound.
            if (VelDeImpacto.magnitude < Rb.velocity.magnitude)
            {
                VelDeImpacto = Rb.velocity;
                tempSalvador = 0.05f;
            }
            else if (tempSalvador > 0)
            {
                tempSalvador -= Time.deltaTime;
            }
            else
            {
                VelDeImpacto = Rb.velocity;
            }




            if (Choco && VelDeImpacto.magnitude >= VelAchatar)
            {


                Achatar = true;

                TamañoInicial = transform.localScale;

                Contador = 1f;



            }


        }
        if (Achatar)
        {
            // From a 1 by 1 square, the stages give 0.8 by 1.5, then 0.5 by about 2.0, then 0.1 by
            // about 3.0.
            if (AchatadoUnaVez == 2 && Calculado == false)
            {
                TamañoFinal = new Vector2(TamañoInicial.x * 0.2f, TamañoInicial.y * 1.5f);
            }
            else if (AchatadoUnaVez == 1 && Calculado == false)
            {
                TamañoFinal = new Vector2(TamañoInicial.x * 0.625f, TamañoInicial.y * 1.33f);
            }
            else if (Calculado == false)
            {
                TamañoFinal = new Vector2(TamañoInicial.x * 0.8f, TamañoInicial.y * 1.5f);
            }

            if (Calculado == false)
            {

                reproductor.ReproducirEnUniversal(2, volumen * 0.5f, false);


                // Per-second growth that finishes in Tiempo: stage one from 1 by 1 grows at -2 and
                // +5 per second for 0.1 seconds, so the end size depends on how frame times add
                // up.
                Crecimiento = new Vector2((TamañoFinal.x - TamañoInicial.x) * (1f / Tiempo), (TamañoFinal.y - TamañoInicial.y) * (1f / Tiempo));
                Calculado = true;
                temp = Tiempo;

                // Mostly horizontal impacts leave the square unrotated and mostly vertical ones
                // turn it 90 degrees; the stored velocity becomes VelAchatar along that axis.
                if (Mathf.Abs(VelDeImpacto.x) >= Mathf.Abs(VelDeImpacto.y))
                {
                    RotNueva = Quaternion.identity;

                    if (VelDeImpacto.x > 0)
                    {


                        VelDeImpacto = new Vector2(VelAchatar, 0);
                    }
                    else
                    {

                        VelDeImpacto = new Vector2(-VelAchatar, 0);
                    }
                }
                else
                {


                    RotNueva = Quaternion.Euler(0, 0, 90);
                    if (VelDeImpacto.y > 0)
                    {


                        VelDeImpacto = new Vector2(0, VelAchatar);
                    }
                    else
                    {


                        VelDeImpacto = new Vector2(0, -VelAchatar);
                    }
                }
            }
            if (Calculado && temp > 0)
            {



                transform.localScale += new Vector3(Crecimiento.x * Time.deltaTime, Crecimiento.y * Time.deltaTime, 0);


                transform.rotation = RotNueva;


                // Rewritten every frame so physics cannot alter the motion mid-squash.
                Rb.velocity = VelDeImpacto;


                temp -= Time.deltaTime;
            }
            else
            {
                Calculado = false;
                Achatar = false;
                // The forced speed is no impact, so the next stage waits for a new hit.
                VelDeImpacto = Vector2.zero;
                // After the third squash, the Rope flag is saved and a ScriptStatic.Cuerda copy
                // replaces the square at its first-seen scale.
                if (AchatadoUnaVez == 2)
                {

                    ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Rope", true);

                    var cuerda = Instantiate(ScriptStatic.scripStatic.Cuerda, transform.position, transform.rotation);
                    cuerda.transform.localScale = EscalaInicial;
                    Destroy(gameObject);
                }
                else
                {
                    AchatadoUnaVez++;
                }

            }


        }



    }
    private void OnCollisionEnter2D(Collision2D collision)
    {

        // Choco stays set until any contact ends; the else below also clears it for Punto or Arena
        // hits, and for hits before Update has found the Reproductor.
        if (collision.transform.tag == "Paredes")
        {
            Choco = true;
        }
        if (reproductor != null && collision.transform.tag != "Punto" && collision.transform.tag != "Arena")
        {
            float velocidad = VelDeImpacto.magnitude;
            if (tempaudio <= 0 && velocidad > 0.01f)
            {
                float Max = volumen;
                // With VelAchatar 80, a peak of 20 gives volume 0.25, and anything from 32 up is
                // held at 0.4.
                float volumenCalculado = (velocidad / VelAchatar);
                if (volumenCalculado > Max)
                {
                    volumenCalculado = Max;
                }
                tempaudio = 0.1f;
                reproductor.ReproducirAudio(1, volumenCalculado, true);
            }
        }
        else
        {
            Choco = false;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (Choco)
        {
            Choco = false;
        }

    }
}
