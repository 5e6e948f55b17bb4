/*
 * Turns a group of small squares, held as children of this object, into either one larger square
 * or a band of liquid. Update first waits for the shared ScriptStatic to report the play-area
 * measurements. It then watches the child count: dropping to one child dissolves the group, and
 * any other change plays a sound and re-runs the shape checks. A perfect-square count laid out as
 * a full grid merges into one enlarged child through AgrandarCuadrado. A count whose rows fill the
 * play-area width sets AguaPosible, after which the bottom of the area is polled until
 * ReemplazarPorAgua swaps the group for a water object.
 */
using UnityEngine;

public class CuadradoPadreMecanicas : MonoBehaviour
{
    /// <summary>
    /// Last child count seen. It starts at 0, so the first measured frame always runs the change
    /// branch.
    /// </summary>
    private int CantidadDeHijos;
    /// <summary>
    /// Number of rows in the liquid block. SePuedeAgua writes it as a side effect (0 when no layout
    /// fits), and the liquid check and ReemplazarPorAgua read it.
    /// </summary>
    private int CubosApilados;
    private bool HijosModificado;
    public bool AguaPosible;

    private bool MedidaCambiada;
    private float Ancho;
    private float Alto;

    /// <summary>
    /// Countdown before the next liquid check; each failed check sets it back to 0.3 seconds.
    /// </summary>
    public float temp;
    
    Reproductor reproductor;
    
    public float VolumenMax;
    private void Update()
    {
        // Runs once, and must come before the child-count branch, because that branch uses
        // reproductor and the copied width and height.
        if (!MedidaCambiada && ScriptStatic.scripStatic.MedidasSacadas)
        {
            VolumenMax = .5f;
            reproductor = transform.GetComponent<Reproductor>();
            reproductor.ReproducirAudioPitch(1,VolumenMax,.85f);
            Ancho = ScriptStatic.scripStatic.Ancho;
            Alto = ScriptStatic.scripStatic.Alto;
            MedidaCambiada = true;
        }
        if (CantidadDeHijos != transform.childCount && MedidaCambiada)
        {
            // The last child is moved to the scene root before the group is destroyed, so it
            // survives. Its sound goes through ReproducirEnUniversal because this object and its
            // Reproductor are about to be destroyed.
            if (transform.childCount == 1) 
            {
                transform.GetChild(0).parent = null;
                reproductor.ReproducirEnUniversal(2,VolumenMax);
                Destroy(gameObject);
            }
            else if(CantidadDeHijos > transform.childCount)
            {
                reproductor.ReproducirAudioPitch(2, VolumenMax);
            }
            else
            {
                reproductor.ReproducirAudioPitch(1, VolumenMax*.5f);
            }
            

            CantidadDeHijos = transform.childCount;
            HijosModificado = true;
            // Any earlier liquid layout is dropped here; the checks below decide it again from the
            // new count.
            AguaPosible = false;
        }
        if (HijosModificado)
        {
            if (EsCuadradoPosible(CantidadDeHijos))
            {
                // Example: 9 children give a side of 3. Each child in turn is tried as the
                // lower-left corner of a 3 by 3 grid, stepping +x and +y by its own scale.
                float ladoCuadrado = Mathf.Sqrt(CantidadDeHijos);
                for (int i = 0; i < CantidadDeHijos; i++)
                {
                    Transform cuadrado = transform.GetChild(i);
                    Vector3 posInicial = cuadrado.position;
                    Vector3 scaleInicial = cuadrado.localScale;
                    // A child whose x and y scales differ ends the whole search, not just this
                    // candidate.
                    if (scaleInicial.x != scaleInicial.y)
                    {
                        break;
                    }
                    bool Hueco = true;
                    for (int x = 0; x < ladoCuadrado; x++)
                    {
                        for (int y = 0; y < ladoCuadrado; y++)
                        {
                            Vector2 posicionEsperada = new Vector2(posInicial.x + (scaleInicial.x * x), posInicial.y + (scaleInicial.y * y));
                            if (!HayCuadrado(posicionEsperada))
                            {
                                Hueco = false;
                                break;
                            }
                        }
                        if (!Hueco) { break; }
                    }
                    if (Hueco)
                    {
                        // The centre is the corner plus (side - 1) / 2 cells. A corner at (0,0)
                        // with scale 1 and side 3 gives a centre of (1,1) and a new scale of 3.
                        Vector2 Centro = new Vector2(posInicial.x + (scaleInicial.x * (ladoCuadrado - 1) / 2), posInicial.y + (scaleInicial.y * (ladoCuadrado - 1) / 2));
                        AgrandarCuadrado(cuadrado,Centro,scaleInicial*ladoCuadrado);
                        break;
                    }
                }
            }
            // SePuedeAgua must run first because it sets CubosApilados, which
            // EstructuraAguaFormada divides by. The && order keeps a zero row count out of that
            // division, and the child-count test guards the read of child 0.
            if(transform.childCount !=0 && SePuedeAgua(CantidadDeHijos, transform.GetChild(0).localScale.x) && EstructuraAguaFormada(CubosApilados))
            {
                AguaPosible = true;
            }
            HijosModificado = false;
        }
        if (AguaPosible && temp <= 0)
        {
            bool AguaFormada = true;

            float scaleCuadrado = transform.GetChild(0).localScale.x;
            // Columns are the child count divided by the rows, so 6 children in 2 rows give 3
            // columns.
            int cuadradosEnX = CantidadDeHijos/CubosApilados;
            int cuadradosEnY = CubosApilados;
            // The corner is the bottom-left of the play area in this object's local space. The
            // loop counters start at .5, so each tested point is a cell centre: for 3 columns, x
            // takes .5, 1.5 and 2.5 times the cube size.
            Vector3 Esquina = new Vector2(-Ancho/2,-Alto/2);
            for (float x = .5f; x < cuadradosEnX; x++)
            {
                for (float y = .5f; y < cuadradosEnY; y++)
                {
                    Vector2 posCalc = transform.TransformPoint(
                    new Vector3(Esquina.x + (scaleCuadrado * x), Esquina.y + (scaleCuadrado * y)));
                    if (!HayCuadrado(posCalc))
                    {
                        AguaFormada = false;
                        break;
                    }
                }
                if (!AguaFormada) { break; }
            }
            if (AguaFormada)
            {
                ReemplazarPorAgua(scaleCuadrado);
            }
            else
            {
                // The block is not complete yet, so the check waits 0.3 seconds, counted down
                // below, before trying again.
                temp = .3f;
            }
        }
        else if(AguaPosible)
        {
            temp = temp - Time.deltaTime;
        }
    }
    /// <summary>
    /// Example: 9 gives 3, which equals its floor, so it passes; 8 gives about 2.83, which fails. A
    /// count of 0 also passes, and the grid loop then does nothing.
    /// </summary>
    private bool EsCuadradoPosible(int Cuadrados)
    {
        float num = Mathf.Sqrt(Cuadrados);

        return num == Mathf.Floor(num);
    }

    /// <summary>
    /// Reports whether any collider in a small circle around the point belongs to a direct child of
    /// this object. It reads child 0 for the radius, so the group must have at least one child.
    /// </summary>
    private bool HayCuadrado(Vector2 posicion)
    {
        bool resp = false;
        float sizeCam = .1f;
        if (ScriptStatic.scripStatic.EnCelular == true)
        {
            sizeCam = .15f;
        }

        // Search radius follows the first child's size, enlarged on phones.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(posicion, transform.GetChild(0).localScale.x * sizeCam);

        foreach (Collider2D col in colliders)
        {
            // Only colliders whose direct parent is this object count; those of other groups and
            // of grandchildren are ignored.
            if (col.transform.parent != null && gameObject == col.transform.parent.gameObject)
            {
                resp = true;
            }
        }
        return resp;
    }
    private void AgrandarCuadrado(Transform cuadradoEsquina, Vector2 Centro ,Vector2 Scale)
    {   
        // The list is collected before the corner is unparented. It therefore holds this object's
        // own transform, the corner and any deeper descendants.
        Transform[] partes = gameObject.GetComponentsInChildren<Transform>();
        cuadradoEsquina.position = Centro;
        cuadradoEsquina.localScale = Scale;
        cuadradoEsquina.GetComponent<Intento2Cuadradou>().Desenganchar();
        cuadradoEsquina.GetComponent<MecanicasCuadrado>().EscalaInicial =Scale;
        // The corner must be unparented before Destroy(gameObject); otherwise destroying the
        // parent would take the enlarged square with it.
        cuadradoEsquina.parent = null;
        reproductor.ReproducirEnUniversal(3,VolumenMax);
        // Every FixedJoint in the list is removed, and every part except the corner is destroyed,
        // including this object through its own transform.
        foreach (Transform parte in partes)
        {
            var joint = parte.GetComponent<FixedJoint>();
            if (joint != null)
            {
                Destroy(joint);
            }
            if (parte.transform != cuadradoEsquina)
            {
                Destroy(parte.gameObject);
            }
        }
        ScriptStatic.scripStatic.cargarGuardar.GuardarDato("SquareSize", true);
        Destroy(gameObject);
    }

    /// <summary>
    /// Tries row counts 1, 2, 3 and so on that divide the child count evenly. For each one, Ancho
    /// divided by the cubes per row is the cube size that would exactly fill the width, and the
    /// layout is accepted if that size is close to the real scale. The loop stops once that size
    /// reaches the real scale, because more rows only make it larger.
    /// </summary>
    private bool SePuedeAgua(int cantidadDeHijos, float scale) 
    {
        float scaleCuadrado = 0;
        CubosApilados = 1;
        while (scaleCuadrado < scale && CubosApilados <= cantidadDeHijos)
        {
            if (cantidadDeHijos % CubosApilados == 0)
            {
                float Cuadrados = cantidadDeHijos / CubosApilados;
                scaleCuadrado = Ancho / Cuadrados;
                float numero = 0.05f;
                // The tolerance widens from 5% to 80% of the scale when one extra cube per row
                // would overshoot the width by more than 3/7 of a cube. Example: with Ancho 10,
                // scale 1, 10 children and 1 row, 11 > 10.43 gives 0.8; the size difference is 0,
                // so the layout is accepted with CubosApilados 1.
                if (scale * (Cuadrados + 1) > Ancho + (scale * 3 / 7))
                {
                    numero = 0.8f;
                }
                // The tolerance is also multiplied by 10 divided by the shared width.
                if (Mathf.Abs(scale - scaleCuadrado) < numero * scale * (10/ScriptStatic.scripStatic.Ancho))
                {   
                    return true;
                }
            }
            CubosApilados++;
        }
        CubosApilados = 0;
        return false;
    }
    /// <summary>
    /// Each child is tried as the top-left of a block running +x and downward in -y. The first pass
    /// uses cubes-per-row columns by CubosApilados rows, and the second pass swaps those
    /// dimensions. The parameter hides the field of the same name.
    /// </summary>
    private bool EstructuraAguaFormada(int CubosApilados)
    {
        for (int k = 0; k < CantidadDeHijos; k++)
        {
            Transform cuadrado = transform.GetChild(k);
            Vector3 posInicial = cuadrado.position;
            Vector2 scaleCuad = cuadrado.localScale;
            bool HaciaAbajo = true;
            for (int x = 0; x < CantidadDeHijos / CubosApilados; x++)
            {
                for (int y = 0; y < CubosApilados; y++)
                {
                    Vector2 posicionEsperada = new Vector2(posInicial.x + (scaleCuad.x * x), posInicial.y - (scaleCuad.y * y));
                    if (!HayCuadrado(posicionEsperada))
                    {
                        HaciaAbajo = false;
                        break;
                    }
                }
                if (!HaciaAbajo) { break; }
            }
            if (HaciaAbajo)
            {
                return true;
            }
        }
        for (int k = 0; k < CantidadDeHijos; k++)
        {
            Transform cuadrado = transform.GetChild(k);
            Vector3 posInicial = cuadrado.position;
            Vector2 scaleCuad = cuadrado.localScale;
            bool HaciaLado = true;
            for (int x = 0; x < CubosApilados; x++)
            {
                for (int y = 0; y < CantidadDeHijos / CubosApilados; y++)
                {
                    Vector2 posicionEsperada = new Vector2(posInicial.x + (scaleCuad.x * x), posInicial.y - (scaleCuad.y * y));
                    if (!HayCuadrado(posicionEsperada))
                    {
                        HaciaLado = false;
                        break;
                    }
                }
                if (!HaciaLado) { break; }
            }
            if (HaciaLado)
            {
                return true;
            }
        }
        return false;
    }
    private void ReemplazarPorAgua(float scaleCuadrado) 
    {   
        //Hacer Agua
        Vector2 ScaleAgua = new Vector2(Ancho,scaleCuadrado*CubosApilados);
        // The water spans the full width, its height is rows times cube size, and it rests on the
        // bottom edge. For Alto 10 and 2 rows of scale 1, the height is 2 and it is centred at y =
        // -4.
        Vector2 posAgua = new Vector2(0,-Alto/2+ScaleAgua.y/2);
        GameObject agua = Instantiate(ScriptStatic.scripStatic.Agua,posAgua,Quaternion.identity);
        agua.transform.localScale = ScaleAgua;

        //Guardar ScaleAgua
        if (ScaleAgua.y != 1)
        {
            // LiquidSize is saved only for heights other than 1. Liquid is saved every time, and
            // GUIScript.ComprobarBotones reads it to enable the water button.
            ScriptStatic.scripStatic.cargarGuardar.GuardarDato("LiquidSize", true);
        }
        ScriptStatic.scripStatic.cargarGuardar.GuardarDato("Liquid", true);
        // Destroying this object also destroys the children still attached to it.
        Destroy(gameObject);
    }
}
