/*
 * Moves one sand grain through the AdministrarArena grid on each Ticker tick and throws it when
 * something hits it. Falling tries straight down, then both diagonals in random order. Invertidor
 * flips the vertical sense of falling; WaterController sets it to -1, so grains rise in water. A
 * qualifying collision sets InvX/InvY and Empujado. The grain then moves that way for two or three
 * steps as a trigger and turns solid again three ticks later.
 */
using UnityEngine;

public class ArenaCaida : MonoBehaviour
{
    private float temp;
    public AdministrarArena administrarArena;

    /// <summary>
    /// Settled: a grain in this state skips diagonal checks until a straight move down succeeds.
    /// </summary>
    private bool Colocado;
    /// <summary>
    /// Failed diagonal attempts. EmpujarCadaPunto only pushes water for grains whose count is 0.
    /// </summary>
    public int CantRevisiones;
    /// <summary>
    /// 1 falls and -1 rises. It multiplies every falling direction but not pushes.
    /// </summary>
    public int Invertidor;
    /// <summary>
    /// Push step per axis, set by CuandoColisiona; it can be ±1 or ±2.
    /// </summary>
    private int InvX;
    private int InvY;
    /// <summary>
    /// Pushes done for the current hit; ticks keep pushing while it is below 2.
    /// </summary>
    private int ContadorEmpujes;
    /// <summary>
    /// Ticks left before the collider turns solid after a push.
    /// </summary>
    private int ContadorTrigger;
    private BoxCollider2D Colision;
    private float Velocidad;
    private bool Empujado;

    private void OnEnable()
    {
        Ticker.OnTickAction += Tick;
    }

    private void OnDisable()
    {
        Ticker.OnTickAction -= Tick;
    }

    void Tick()
    {
        // The first tick only sets up. The grid owner is the parent, and the grain starts settled
        // with 0 checks, so its first blocked tick clears Colocado and starts diagonal checks.
        if(administrarArena == null)
        {
            administrarArena = transform.parent.GetComponent<AdministrarArena>();
            Invertidor = 1;
            Colocado = true;
            Colision = transform.GetComponent<BoxCollider2D>();
            return;
        }

        if (!Empujado)
        {
            // Counts 3, 2, 1, and the collider turns solid on the third tick after a push ends.
            if (ContadorTrigger > 1)
            {
                ContadorTrigger--;
            }
            else if (ContadorTrigger > 0)
            {
                ContadorTrigger = 0;
                Colision.isTrigger = false;
            }

            // The object name is its grid index, kept current by MoverPixel.
            int NumPixel = int.Parse(transform.name);
                if (administrarArena.ComprobarPixelEnDireccion(NumPixel, new Vector2(0, -1) * Invertidor))
                {
                    administrarArena.MoverPixel(NumPixel, new Vector2(0, -1) * Invertidor, 0, 0);

                    // Moving down again after settling resets the failure count.
                    if (Colocado)
                    {
                        Colocado = false;
                        CantRevisiones = 0;
                    }
                }
                else
                {
                    if (Colocado == false)
                    {
                        // 0 or 1 becomes a side of +1 or -1, so neither diagonal is always tried
                        // first.
                        int random = UnityEngine.Random.Range(0, 2);

                        if (random == 1)
                        {
                            random = -1;
                        }
                        else
                        {
                            random = 1;
                        }

                        if (administrarArena.ComprobarPixelEnDireccion(NumPixel, new Vector2(random, -1) * Invertidor))
                        {
                            administrarArena.MoverPixel(NumPixel, new Vector2(random, -1) * Invertidor, 0, 0);
                        }
                        else if (administrarArena.ComprobarPixelEnDireccion(NumPixel, new Vector2(random * -1, -1) * Invertidor))
                        {
                            administrarArena.MoverPixel(NumPixel, new Vector2(random * -1, -1) * Invertidor, 0, 0);
                        }
                        else
                        {
                            // Blocked in all three directions: the grain turns solid, and more
                            // than four such failures settle it.
                            CantRevisiones++;
                            Colision.isTrigger = false;
                            if (CantRevisiones > 4)
                            {
                                Colocado = true;

                            }
                        }
                    }
                    else
                    {
                        // Holds right after setup. A grain that settled after failures keeps its
                        // count and stays settled.
                        if (CantRevisiones == 0)
                        {
                            Colocado = false;

                        }
                    }

                }
        }
        else
        {
            // CuandoColisiona already pushed once and set the counter to 0 or 1, so ticks add two
            // or one more steps before the trigger countdown.
            if (ContadorEmpujes < 2)
            {
                ContadorEmpujes++;
                Empujar();
            }
            else
            {
                ContadorTrigger = 3;
                Empujado = false;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Vector3 puntoColision = collision.contacts[0].point;
        string tag = collision.transform.tag;

        CuandoColisiona(puntoColision, tag, collision.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // A trigger gives no contact point, so the point of the other collider nearest this grain
        // is used.
        Vector3 puntoColision = collision.ClosestPoint(transform.position);
        string tag = collision.transform.tag;

        CuandoColisiona(puntoColision, tag, collision.gameObject);
    }

    private void CuandoColisiona(Vector3 puntoColision, string tag, GameObject objetoColl)
    {
        // Walls, other grains and water points never push a grain.
        if (tag != "Paredes" && tag != "Arena" && tag != "Punto")
        {
            Vector2 direccionColision = puntoColision - transform.position;
            // Angle from the grain centre to the contact: 0 is right, 90 above, 180 left and 270
            // below.
            float angulo = Mathf.Atan2(direccionColision.y, direccionColision.x) * Mathf.Rad2Deg;

            // El ángulo puede ser negativo (-180 a 180). Aquí se convierte a positivo (0 a 360).
            if (angulo < 0)
                angulo += 360;

            float VeloColisionador = 0;

            if (objetoColl.GetComponent<Rigidbody2D>() != null)
            {
                VeloColisionador = objetoColl.GetComponent<Rigidbody2D>().velocity.magnitude;
            }
            // SpriteRenderer.name is the GameObject's name; objects named Square count fifteen
            // times their speed.
            if (objetoColl.GetComponent<SpriteRenderer>() != null && objetoColl.GetComponent<SpriteRenderer>().name == "Square")
            {
                VeloColisionador *= 15;
            }

            // Speed thresholds grow with grain size: localScale.x 0.1 gives ScaleM 5 and ScaleL
            // 2.5.
            float ScaleD = transform.localScale.x * 5;
            float ScaleM = 10 * ScaleD;
            float ScaleL = 5 * ScaleD;

            // Strong hit: always up by 1 or 2 rows, and sideways by +x when the angle is in
            // (40,220] or -x otherwise. Each 2 has a 1 in 5 chance, since Random.Range(1,6)
            // returns 1 to 5.
            if (VeloColisionador > ScaleM)
            {
                int RandD = 1;
                int RandU = 1;
                if (UnityEngine.Random.Range(1, 6) == 1)
                {
                    RandD = 2;
                }
                if (UnityEngine.Random.Range(1, 6) == 1)
                {
                    RandU = 2;
                }

                if (angulo <= 220 && angulo > 40)
                {
                    InvX = RandD;
                    InvY = RandU;
                }
                else if (angulo > 220 || angulo <= 40)
                {
                    InvX = RandD * -1;
                    InvY = RandU;
                }

                ContadorEmpujes = 0;
                Empujado = true;
            }
            else if (VeloColisionador > ScaleL)
            {
                if (angulo <= 220 && angulo > 120)
                {
                    InvX = 1;
                    InvY = 1;
                }
                else if (angulo > 220 && angulo <= 320)
                {
                    InvX = -1;
                    InvY = 1;
                }
                else if (angulo > 320 || angulo <= 40)
                {
                    InvX = -1;
                    InvY = -1;
                }
                else if (angulo <= 120 && angulo > 40)
                {
                    InvX = 1;
                    InvY = -1;
                }

                ContadorEmpujes = 1;
                Empujado = true;
            }
            else if (angulo < 240 && angulo > 190)
            {
                int RandD = 1;
                int RandU = 1;
                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    RandD = 2;
                }
                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    RandU = 2;
                }
                if (angulo <= 220 && angulo > 40)
                {
                    InvX = RandD;
                    InvY = RandU;
                }
                else if (angulo > 220 || angulo <= 40)
                {
                    InvX = RandD * -1;
                    InvY = RandU;
                }
                ContadorEmpujes = 0;
                Empujado = true;
            }
            // Trigger mode lets the grain pass through things while it is thrown. The collider is
            // still null if the hit comes before the first tick.
            if (Empujado)
            {
                if (Colision != null)
                {
                    Colision.isTrigger = true;
                }
                Velocidad = VeloColisionador;
                Empujar();
            }
        }
    }

    private void Empujar()
    {
        float ScaleD = transform.localScale.x * 5;
        float ScaleM = 10 * ScaleD;
        // Loudness from 0 to 1. ScaleM 5 and Velocidad 2.5 give 0.5, which MoverPixel scales by
        // its own maximum.
        float VelocidadNormalizada = Velocidad / ScaleM;
        if(VelocidadNormalizada > 1) VelocidadNormalizada = 1;

        if (administrarArena == null)
        {
            administrarArena = transform.parent.GetComponent<AdministrarArena>();
            Invertidor = 1;
            Colocado = false;
            Colision = transform.GetComponent<BoxCollider2D>();
        }

        int NumPixel = int.Parse(transform.name);

        // Pushes ignore Invertidor, so a grain in water is thrown the same way.
        if (administrarArena.ComprobarPixelEnDireccion(NumPixel, new Vector2(InvX, InvY)))
        {
            administrarArena.MoverPixel(NumPixel, new Vector2(InvX, InvY), 1, VelocidadNormalizada);
        }
        else
        {
            // When random is 0, the fallback tries the vertical part alone and then the horizontal
            // part alone. If both are blocked, the grain stays put this step.
            int random = UnityEngine.Random.Range(0, 2);
            int random2;

            if (random == 1)
            {
                random2 = 1;
            }
            else
            {
                random = 0;
                random2 = 1;
            }


            if (administrarArena.ComprobarPixelEnDireccion(NumPixel, new Vector2(random * InvX, random2 * InvY)))
            {
                administrarArena.MoverPixel(NumPixel, new Vector2(random * InvX, random2 * InvY), 1, VelocidadNormalizada);
            }
            else if (administrarArena.ComprobarPixelEnDireccion(NumPixel, new Vector2(random2 * InvX, random * InvY)))
            {
                administrarArena.MoverPixel(NumPixel, new Vector2(random2 * InvX, random * InvY), 1, VelocidadNormalizada);
            }
        }
    }
}
