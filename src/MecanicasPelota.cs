/*
 * Drives a ball that lives as a child of a parent object. A fast hit on a wall splits it into two
 * smaller balls, or into two pixel spawners at minimum size, and a fast hit on another ball merges
 * the pair into one bigger ball. OnTriggerEnter2D only records what was hit and the values needed,
 * and Update acts on those flags on a later frame and then destroys the parent. For a merge,
 * RellenarVariablesOtro mirrors the data into the partner's instance, the ball with the smaller
 * TiempoDeVida destroys itself, and the survivor spawns the merged ball. Hit sounds and progress
 * flags go through Reproductor and the shared ScriptStatic instance.
 */
using System.Runtime.Versioning;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MecanicasPelota : MonoBehaviour
{
    /// <summary>
    /// Set on every trigger in OnTriggerEnter2D, and Update reads it for the merged ball's
    /// velocity.
    /// </summary>
    Rigidbody2D rb;
    /// <summary>
    /// Filled on the first non-wall trigger that passes the speed test, then used to skip this
    /// ball's own colliders.
    /// </summary>
    Collider2D[] misColliders;

    // choque contra pelota
    GameObject PelotaPrefab;
    /// <summary>
    /// Child of the other ball that carries its MecanicasPelota. It reads null once that ball's
    /// parent is destroyed, which tells the survivor to spawn the merged ball.
    /// </summary>
    GameObject PelotaChoque;
    float EscalaPelotaChoque;
    float EscalaYo;
    /// <summary>
    /// Scale for the merged ball is the larger of the two scales plus half the smaller, so scales 2
    /// and 1 give 2.5.
    /// </summary>
    float EscalaNueva;
    Vector3 PosOtro;
    /// <summary>
    /// Other ball's velocity at the moment of the hit, added twice to this ball's velocity for the
    /// merged ball.
    /// </summary>
    Vector2 velAgena;
    bool Agrandamiento;
    float TamañoNecesario;
    /// <summary>
    /// False until the first Update has run its one-time setup.
    /// </summary>
    bool TiempoAsignado;

    // ontrigger enter
    public float TiempoDeVida;
    /// <summary>
    /// Set when a merge is pending, either by this ball's own trigger or by the partner through
    /// RellenarVariablesOtro.
    /// </summary>
    public bool ChoqueContraPelota;
    /// <summary>
    /// Set on a hard wall hit, after which Update splits the ball unless a merge is pending.
    /// </summary>
    bool ChoqueContraPared;
    /// <summary>
    /// Hits only count above this speed. The first Update sets it to 25, or to 12.5 on mobile.
    /// </summary>
    public float VelExplotar;
    // True from the start, so a trigger before the first Update merges or splits nothing.
    bool RecienSpawneado = true;
    /// <summary>
    /// Grace timer that starts at 0.5 and counts up to 1, so a new ball ignores hits for about half
    /// a second.
    /// </summary>
    float TempParaSeguir;

    // audios
    float TempAudios;
    float volMax;
    Reproductor reproductor;


    // Update is called once per frame
    void Update()
    {
        // One-time setup on the first frame. The Reproductor is taken from the parent, so this
        // component has to sit on a child object.
        if (!TiempoAsignado)
        {
            PelotaPrefab = ScriptStatic.scripStatic.Pelota;
            TiempoAsignado = true;
            // The random offset of up to 1000 seconds either way outweighs spawn time, so which
            // ball survives a merge is mostly random.
            TiempoDeVida = Time.time + Random.Range(-1000f, 1000f);
            RecienSpawneado = true;

            reproductor = transform.parent.GetComponent<Reproductor>();

            TempParaSeguir = .5f;

            volMax = 1;

            VelExplotar = 25;

            // On mobile the speed needed to split or merge is halved.
            if (ScriptStatic.scripStatic.EnCelular)
            {
                VelExplotar = VelExplotar / 2;
            }
        }

        // Ends the spawn grace period once TempParaSeguir passes 1.
        if (RecienSpawneado)
        {
            if (TempParaSeguir < 1)
            {
                TempParaSeguir += Time.deltaTime;
            }
            else
            {
                RecienSpawneado = false;
            }
        }

        if (TempAudios > 0)
        {
            TempAudios -= Time.deltaTime;
        }

        // A pending merge only goes ahead once the grace period is over.
        if (ChoqueContraPelota && !RecienSpawneado)
        {
            if (PelotaChoque != null)
            {
                // If the partner has not noticed the hit yet, this ball's data is mirrored into it
                // so both instances agree on the merge.
                if (PelotaChoque.transform.GetComponent<MecanicasPelota>().ChoqueContraPelota == false)
                {
                    RellenarVariablesOtro();
                }
            }

            // The partner's parent is gone, so this ball is the survivor. It spawns one ball at
            // the midpoint of the two positions with the combined scale and velocity, then removes
            // itself.
            if (PelotaChoque == null)
            {
                GameObject InstantiationP2 = Instantiate(PelotaPrefab, (transform.position + PosOtro) / 2, Quaternion.identity);
                InstantiationP2.transform.localScale = new Vector3(EscalaNueva, EscalaNueva, 0);
                InstantiationP2.transform.GetComponent<Rigidbody2D>().velocity = rb.velocity + velAgena * 2;
                Destroy(transform.parent.gameObject);
            }
            else
            {
                // The ball with the smaller TiempoDeVida removes itself. The other ball waits and
                // sees its partner gone on the next frame.
                if (PelotaChoque.transform.GetComponent<MecanicasPelota>().TiempoDeVida > TiempoDeVida)
                {
                    ScriptStatic.scripStatic.cargarGuardar.GuardarDato("BallSize", true);

                    reproductor.ReproducirEnUniversal(3, 0.75f, true);

                    Destroy(transform.parent.gameObject);
                }
            }
        }

        // Splits the ball after a hard wall hit; a pending merge takes precedence over the split.
        if (!ChoqueContraPelota && ChoqueContraPared)
        {
            // Each half gets two thirds of the parent's scale, so a scale of 3 becomes 2.
            Vector3 Scale = transform.parent.localScale * 2 / 3;
            bool MinimoCuadrado = false;
            // At or below 1.5 pixel sizes the ball breaks into pixel spawners instead of two
            // balls.
            if (Scale.x <= ScriptStatic.scripStatic.colocarArena.tamañoPixel * 1.5f)
            {
                MinimoCuadrado = true;
            }

            Vector3 vel = GetComponent<Rigidbody2D>().velocity;

            Vector3 vel1 = Vector3.zero;
            Vector3 vel2 = Vector3.zero;
            Vector3 pos = transform.parent.position;

            Vector3 Posic1 = Vector3.zero;
            Vector3 Posic2 = Vector3.zero;

            float offsetX1 = 0;
            float offsetX2 = 0;
            float offsetY1 = 0;
            float offsetY2 = 0;

            // Pixel spawners are placed near the arena edge on the side where the ball is, along
            // the axis it was mostly moving on. The int overload of Random.Range returns 1, 2 or 3
            // here, which sets how far in from the edge and how far apart they land.
            if (MinimoCuadrado)
            {
                reproductor.ReproducirEnUniversal(4, 0.5f, true);

                float mitadAncho = ScriptStatic.scripStatic.Ancho / 2f;

                if (Mathf.Abs(vel.x) > Mathf.Abs(vel.y))
                {
                    offsetY1 = Scale.x / 2 * Random.Range(1, 4);
                    offsetY2 = Scale.x / 2 * Random.Range(1, 4);

                    if (transform.position.x > 0)
                    {
                        Posic1 = new Vector3(mitadAncho - Scale.x * .7f * Random.Range(1, 4), pos.y + .6f * Scale.y + offsetY1, 0);
                        Posic2 = new Vector3(mitadAncho - Scale.x * .7f * Random.Range(1, 4), pos.y - .6f * Scale.y - offsetY2, 0);
                    }
                    else
                    {
                        Posic1 = new Vector3(-mitadAncho + Scale.x * .7f * Random.Range(1, 4), pos.y + .6f * Scale.y + offsetY1, 0);
                        Posic2 = new Vector3(-mitadAncho + Scale.x * .7f * Random.Range(1, 4), pos.y - .6f * Scale.y - offsetY2, 0);
                    }

                }
                else
                {
                    offsetX1 = Scale.x / 2 * Random.Range(1, 4);
                    offsetX2 = Scale.x / 2 * Random.Range(1, 4);

                    // For vertical motion the y edge is also taken from half of Ancho.
                    if (transform.position.y > 0)
                    {
                        Posic1 = new Vector3(pos.x + .6f * Scale.x + offsetX1, mitadAncho - Scale.y * .7f * Random.Range(1, 4), 0);
                        Posic2 = new Vector3(pos.x - .6f * Scale.x - offsetX2, mitadAncho - Scale.y * .7f * Random.Range(1, 4), 0);
                    }
                    else
                    {
                        Posic1 = new Vector3(pos.x + .6f * Scale.x + offsetX1, -mitadAncho + Scale.y * .7f * Random.Range(1, 4), 0);
                        Posic2 = new Vector3(pos.x - .6f * Scale.x - offsetX2, -mitadAncho + Scale.y * .7f * Random.Range(1, 4), 0);
                    }
                }
            }
            else
            {
                reproductor.ReproducirEnUniversal(2, 0.75f, true);
                // Both halves bounce back along the dominant axis, and their other velocity
                // component is doubled with opposite signs. For example, velocity (30, 5) gives
                // (-30, 10) and (-30, -10). The halves are placed 0.6 of their scale either side
                // of the centre.
                if (Mathf.Abs(vel.x) > Mathf.Abs(vel.y))
                {
                    vel1 = new Vector3(-vel.x, vel.y * 2, vel.z);
                    vel2 = new Vector3(-vel.x, -vel.y * 2, vel.z);

                    Posic1 = new Vector3(pos.x + offsetX1, pos.y + .6f * Scale.y + offsetY1, 0);
                    Posic2 = new Vector3(pos.x + offsetX2, pos.y - .6f * Scale.y - offsetY2, 0);
                    if (MinimoCuadrado)
                    {
                        print("X");
                    }
                }
                else
                {
                    vel1 = new Vector3(vel.x * 2, -vel.y, vel.z);
                    vel2 = new Vector3(-vel.x * 2, -vel.y, vel.z);

                    Posic1 = new Vector3(pos.x + .6f * Scale.x + offsetX1, pos.y + offsetY1, 0);
                    Posic2 = new Vector3(pos.x - .6f * Scale.x - offsetX2, pos.y + offsetY2, 0);

                    if (MinimoCuadrado)
                    {
                        print("Y");
                    }
                }
            }

            //instantiates
            if (Scale.x <= ScriptStatic.scripStatic.colocarArena.tamañoPixel * 1.5f)
            {
                ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Dust", true);

                Instantiate(ScriptStatic.scripStatic.PixelSpawner, Posic1, Quaternion.identity);
                Instantiate(ScriptStatic.scripStatic.PixelSpawner, Posic2, Quaternion.identity);
            }
            else
            {
                ScriptStatic.scripStatic.cargarGuardar.GuardarDato("BallSize", true);



                GameObject InstantiationP1 = Instantiate(PelotaPrefab, Posic1, Quaternion.identity);
                GameObject InstantiationP2 = Instantiate(PelotaPrefab, Posic2, Quaternion.identity);
                InstantiationP1.transform.GetComponent<Rigidbody2D>().velocity = vel1;
                InstantiationP2.transform.GetComponent<Rigidbody2D>().velocity = vel2;
                InstantiationP1.transform.localScale = Scale;
                InstantiationP2.transform.localScale = Scale;
            }

            //destroy madre

            Destroy(transform.parent.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The Rigidbody2D is fetched again on every trigger.
        rb = GetComponent<Rigidbody2D>();
        // Parent scale, which is clamped only when the speed test below passes. It divides the
        // wall threshold, so bigger balls break at lower speeds.
        float Escala = transform.parent.localScale.x;

        if (rb.velocity.magnitude > VelExplotar && !RecienSpawneado)
        {
            // Scales above 1.5 are held at 1.5, and scales below 1 become 0.8. With VelExplotar at
            // 25, the wall threshold VelExplotar * 2 / Escala therefore ranges from about 33.3 to
            // 62.5.
            if (Escala > 1.5f)
            {
                Escala = 1.5f;
            }
            if (Escala < 1)
            {
                Escala = 0.8f;
            }

            // A wall hit only marks the split when the speed also beats the size-dependent
            // threshold.
            if (collision.transform.tag == "Paredes")
            {
                if (!ChoqueContraPared)
                {
                    if (rb.velocity.magnitude > VelExplotar * 2 / Escala)
                    {
                        ChoqueContraPared = true;
                    }
                }
            }
            else if (misColliders == null)
            {
                // The first non-wall trigger only caches this ball's colliders and cannot start a
                // merge.
                misColliders = transform.parent.GetComponentsInChildren<Collider2D>();
            }
            else if (!ChoqueContraPelota && collision != null)
            {
                // A trigger from one of this ball's own colliders must not count as another ball.
                bool EsPropio = false;
                foreach (Collider2D collider in misColliders)
                {
                    if (collision == collider)
                    {
                        EsPropio = true;
                        print("ColisionSiMismo");
                    }
                }

                if (collision.transform.parent != null)
                {
                    if (collision.transform.parent.GetComponent<SpriteRenderer>() != null)
                    {
                        // Another ball is recognised by its parent's sprite name. Its last child
                        // is taken as the object that holds its MecanicasPelota, and its scale,
                        // velocity and position are stored for the merge.
                        if (collision.transform.parent.GetComponent<SpriteRenderer>().sprite.name == "Pelota" && !EsPropio)
                        {
                            ChoqueContraPelota = true;

                            PelotaChoque = collision.transform.parent.GetChild(collision.transform.parent.childCount - 1).gameObject;
                            EscalaPelotaChoque = collision.transform.parent.localScale.x;
                            velAgena = PelotaChoque.transform.GetComponent<Rigidbody2D>().velocity;
                            EscalaYo = transform.parent.localScale.x;
                            PosOtro = PelotaChoque.transform.position;

                            // The larger scale is kept whole and the smaller is halved, so a ball
                            // of 1 hitting a ball of 3 gives 3.5.
                            if (EscalaYo > EscalaPelotaChoque)
                            {
                                EscalaNueva = EscalaYo + EscalaPelotaChoque / 2f;
                            }
                            else
                            {
                                EscalaNueva = (EscalaYo / 2f + EscalaPelotaChoque);
                            }
                        }
                    }
                }
            }
        }
        //Audios
        if (!ChoqueContraPared && !ChoqueContraPelota && TempAudios <= 0 && reproductor != null)
        {
            // Hits on these tags make no sound. Hits before the first Update are silent too,
            // because reproductor is still null then.
            if (collision.transform.tag != "Punto" && collision.transform.tag != "Arena" && collision.transform.tag != "Agua")
            {
                // Volume is the speed as a fraction of the wall-split threshold, capped at volMax;
                // a threshold of 50 and a speed of 30 give 0.6. If the speed test above failed,
                // Escala here is the raw, unclamped parent scale.
                float velPartir = VelExplotar * 2 / Escala;

                float Velo = rb.velocity.magnitude;

                float vol = Velo / velPartir;

                if (vol > volMax)
                {
                    vol = volMax;
                }

                // Touches slower than speed 1 play nothing and leave the cooldown unchanged.
                if (Velo > 1)
                {
                    reproductor.ReproducirAudio(1, vol, true);

                    TempAudios = 0.1f;
                    if (collision.transform.parent != null)
                    {
                        if (collision.transform.parent.GetComponent<SpriteRenderer>() != null)
                        {
                            // Ball-on-ball hits get a longer 0.3 s cooldown, and the return keeps
                            // it from being reset to 0.1.
                            if (collision.transform.parent.GetComponent<SpriteRenderer>().sprite.name == "Pelota")
                            {
                                TempAudios = 0.3f;
                                return;
                            }
                        }
                    }
                    TempAudios = 0.1f;
                }
            }
        }
    }

    /// <summary>
    /// Called by whichever ball notices the hit first. It fills the partner's merge fields from the
    /// partner's point of view: the partner's EscalaYo is its own scale, and its PosOtro and
    /// velAgena are this ball's. The merged scale is computed from this ball's fields with the
    /// roles swapped, which gives the same result as the rule in the trigger.
    /// </summary>
    void RellenarVariablesOtro()
    {
        PelotaChoque.transform.GetComponent<MecanicasPelota>().ChoqueContraPelota = true;
        // Points the partner at this component's own object, so the partner's reference reads null
        // once this ball's parent is destroyed.
        PelotaChoque.transform.GetComponent<MecanicasPelota>().PelotaChoque = gameObject;
        PelotaChoque.transform.GetComponent<MecanicasPelota>().EscalaPelotaChoque = transform.parent.localScale.x;
        PelotaChoque.transform.GetComponent<MecanicasPelota>().velAgena = transform.GetComponent<Rigidbody2D>().velocity;
        PelotaChoque.transform.GetComponent<MecanicasPelota>().EscalaYo = PelotaChoque.transform.parent.localScale.x;
        PelotaChoque.transform.GetComponent<MecanicasPelota>().PosOtro = transform.position;

        if (PelotaChoque.transform.GetComponent<MecanicasPelota>().EscalaYo > PelotaChoque.transform.GetComponent<MecanicasPelota>().EscalaPelotaChoque)
        {
            PelotaChoque.transform.GetComponent<MecanicasPelota>().EscalaNueva = EscalaYo / 2f + EscalaPelotaChoque;
        }
        else
        {
            PelotaChoque.transform.GetComponent<MecanicasPelota>().EscalaNueva = EscalaYo + EscalaPelotaChoque / 2f;
        }
    }
}
