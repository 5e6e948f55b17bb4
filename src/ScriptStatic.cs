using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Single persistent instance reached through scripStatic; holds shared prefabs, walls, volume and
/// the list of unpaired water blobs.
/// </summary>
public class ScriptStatic : MonoBehaviour
{
    //Esta variable solo existe para poder acceder a todos los Scripts fácilmente, tambien si cambias de Scene no se borran las variables
    public static ScriptStatic scripStatic = null;
    //cosas que no te interesan
    public float Ancho;
    public float Alto;
    public bool MedidasSacadas;
    public float VolumenGeneral = 1;
    //el cuadrado que se spawnea en la mano del jugador cuando aprieta spawnear
    public GameObject Cuadrado;
    //etapa agua
    public GameObject Pelota;
    public GameObject Cuerda;
    public GameObject Pin;
    public GameObject Agua;
    public GameObject AguaSpriteShape;
    public List<(GameObject, float)> Aguas = new List<(GameObject, float)>();
    public GameObject PelotaQSeAgranda;
    //etapa de arena
    public GameObject PixelSpawner;
    //Tu brazo
    public ColocarArena colocarArena;
    public Colocador colocador;
    public CargarGuardar cargarGuardar;
    //Parte del juego que lo pasa en pantalla completa
    public GameObject ParedDer;
    public GameObject ParedIzq;
    public GameObject Techo;
    public GameObject Suelo;

    public AudioSource SourceUniversal;

    private Reproductor reproductor;

    /// <summary>
    /// Both dimensions take the wall-to-wall distance, so the play area is treated as square; the
    /// sand grid gets 5 cells per world unit, e.g. 12.3 units gives 61 cells per side.
    /// </summary>
    public void AltoAncho()
    {
        Alto = Vector2.Distance(ParedDer.transform.position, ParedIzq.transform.position);
        Ancho = Alto;
        MedidasSacadas = true;
        colocarArena.PixelesPorLado = Mathf.FloorToInt(5f * Ancho);
    }

    public bool EnCelular;

    //Cada agua nueva se compara con las de la lista, si tiene el mismo tamaño que una de ellas, las borra a las dos, si no, se guarda en la lista.
    public void NuevoAgua(GameObject AguaNueva, float Scale)
    {
        bool condicionBorrar = false;
        (GameObject, float) aguaBorrar = (null, 0);
        foreach(var aguaIn in Aguas)
        {
            if (aguaIn.Item2 == Scale)
            {
                condicionBorrar = true;
                aguaBorrar = aguaIn;
                break;
            }
        }
        if (condicionBorrar)
        {

            Destroy(AguaNueva);
            Destroy(aguaBorrar.Item1);
            // Removed after the loop ends, so the list is never modified while enumerating.
            Aguas.Remove(aguaBorrar);
            reproductor.ReproducirAudio(4, 0.8f, false);
        }
        else
        {
            reproductor.ReproducirAudio(3, 0.8f, false); 
            Aguas.Add((AguaNueva, Scale));
        }
    }

    private void Start()
    {
        //Le pone un valor a la variable de volumen inicial si quieres cambiar el volumen inicial, cambia el ultimo float (defult es 75% = 0.75f) (1f = 100%), (0.5f = 50%), (0.25f = 25%), 
        VolumenGeneral = PlayerPrefs.GetFloat("Volumen", 0.75f);

        //si el Script no existe, pon este Script al frente y borrar los demas scripts iguales, 
        if (scripStatic == null)
        {
            // Only the first instance sets gravity and survives scene loads; a later copy in a new
            // scene destroys itself, so its inspector references are never used.
            if (reproductor == null) { reproductor = GetComponent<Reproductor>(); }
            scripStatic = this;
            //Cambio la gravedad en Scene Extra (muy chiquita)
            if (SceneManager.GetActiveScene().name == "ZonaNegra")
            {
                Physics2D.gravity = new Vector2(0f, -1f);
            }
            else
            {
                Physics2D.gravity = new Vector2(0, -9.81f);
            }
            //No elimina este Game Object aunque cambies de scene
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

}
