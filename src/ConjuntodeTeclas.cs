/*
 * Watches for a fixed input sequence: arrows, then B, A, Return on a keyboard, or eight swipes on
 * a phone. When the sequence is complete, it starts the spawnMate timer, plays a sound and arms
 * PorBorrar. The next Return key, or a right swipe on a phone, then shows ZonaBorrar. While
 * ZonaBorrar is visible, Return calls BorrarTodoProgreso, which erases saved data through
 * cargarGuardar. TeclaARevisar is the position in the sequence for both input modes.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConjuntodeTeclas : MonoBehaviour
{

    private KeyCode[] ListaTeclas;
    private bool revisar;
    /// <summary>
    /// Index of the next expected key or swipe; a wrong input resets it to 0.
    /// </summary>
    private int TeclaARevisar;
    public SpawnMate spawnMate;
    public GameObject ZonaBorrar;

    //Celular
    private bool RevCelu, DedoDetectado;
    private Vector2 PosInicial, PosFinal;
    private string[] Movimientos;
    private bool PorBorrar;

    public GameObject pepe;

    /// <summary>
    /// revisar is set only on the keyboard path, so Update's keyboard checks never run on a phone.
    /// </summary>
    private void OnEnable()
    {
        if (ScriptStatic.scripStatic.EnCelular)
        {
            // These codes are compared with the direction strings produced by ComprobarDireccion.
            Movimientos = new string[] { "Up", "Up", "Dn", "Dn", "Lf", "Rh", "Lf", "Rh" };
            RevCelu = true;
        }
        else
        {
            KeyCode[] Teclas = new KeyCode[]{KeyCode.UpArrow,
                                         KeyCode.UpArrow,
                                         KeyCode.DownArrow,
                                         KeyCode.DownArrow,
                                         KeyCode.LeftArrow,
                                         KeyCode.RightArrow,
                                         KeyCode.LeftArrow,
                                         KeyCode.RightArrow,
                                         KeyCode.B,
                                         KeyCode.A,
                                         KeyCode.Return};
            ComprobarTeclas(Teclas);
        }
    }

    private void Update()
    {
        if (revisar)
        {
            // This check runs before the sequence check, so the same Return press is also fed to
            // the sequence.
            if (ZonaBorrar.activeSelf && Input.GetKeyDown(KeyCode.Return))
            {
                BorrarTodoProgreso();
            }

            //si se completaron todas las teclas, aparece
            if (ListaTeclas.Length == TeclaARevisar)
            {
                // The index reaches the sequence length on the frame the last key lands; the spawn
                // happens on the next frame, and SpawnMate resets the index.
                SpawnMate();
            }
            //si la tecla es correcta, pasa a revizar la siguiente tecla, sino se resetea 
            else
            if (Input.anyKeyDown)
            {
                // A wrong key goes back to 0, not to 1. For example, Up Up Up fails on the third
                // press, which expected Down.
                if (Input.GetKeyDown(ListaTeclas[TeclaARevisar]))
                {
                    TeclaARevisar += 1;
                }
                else
                {
                    TeclaARevisar = 0;
                }
            }
        }

        // Only the first key pressed after the spawn decides: Return opens ZonaBorrar, and any key
        // disarms PorBorrar.
        if (PorBorrar && revisar && Input.anyKeyDown)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                ZonaBorrar.SetActive(true);
                ScriptStatic.scripStatic.SourceUniversal.Stop();
                GetComponent<Reproductor>().ReproducirEnUniversal(3, 0.5f, false);
            }
            PorBorrar = false;
        }

        //Esto deberia ser por celular
        if (RevCelu && Input.touchCount > 0)
        {
            // Only the first finger is followed; a swipe is measured from its Began to its Ended
            // position.
            Touch TouchDedo = Input.touches[0];
            if (TouchDedo.phase == TouchPhase.Began)
            {
                DedoDetectado = true;
                PosInicial = TouchDedo.position;
            }
            else if (TouchDedo.phase == TouchPhase.Ended && DedoDetectado)
            {
                DedoDetectado = false;
                PosFinal = TouchDedo.position;
                ComprobarDireccion();
            }
        }

    }

    private void ComprobarDireccion()
    {
        // The angle is in degrees, with negative values moved into the 0 to 360 range. Swipes of
        // 30 pixels or less are ignored. For example, (-40, 10) gives about 166°, which is Lf.
        Vector2 direccion = PosFinal - PosInicial;
        float angulo = Mathf.Atan2(direccion.y, direccion.x) * Mathf.Rad2Deg;

        Debug.Log(Vector2.Distance(PosInicial, PosFinal));
        if (Vector2.Distance(PosInicial, PosFinal) > 30)
        {
            if (angulo < 0)
            {
                angulo += 360;
            }

            string dir;

            if (angulo > 45 && angulo <= 135)
            {
                dir = "Up";
            }
            else
            if (angulo > 135 && angulo <= 225)
            {
                dir = "Lf";
            }
            else
            if (angulo > 225 && angulo <= 315)
            {
                dir = "Dn";
            }
            else
            {
                dir = "Rh";
            }
            // On a phone, a right swipe confirms the erase prompt; that swipe is also checked
            // against the sequence.
            if (PorBorrar)
            {
                if (dir == "Rh")
                {

                    ScriptStatic.scripStatic.SourceUniversal.Stop();
                    GetComponent<Reproductor>().ReproducirEnUniversal(3, 0.5f, false);
                    ZonaBorrar.SetActive(true);
                }
                PorBorrar = false;
            }
            Debug.Log(dir);
            if (dir == Movimientos[TeclaARevisar])
            {

                TeclaARevisar += 1;
            }
            else
            {
                TeclaARevisar = 0;
            }

            // On a phone, the index is reset and the spawn happens at once, not on the next frame.
            if (TeclaARevisar == Movimientos.Length)
            {
                TeclaARevisar = 0;
                SpawnMate();
            }
        }
    }

    public void BorrarTodoProgreso()
    {
        ScriptStatic.scripStatic.SourceUniversal.Stop();
        GetComponent<Reproductor>().ReproducirEnUniversal(2, 0.5f, false);
        ZonaBorrar.SetActive(false);
        ScriptStatic.scripStatic.cargarGuardar.BorrarDatos();
    }

    private void ComprobarTeclas(KeyCode[] listaTeclas)
    {
        ListaTeclas = listaTeclas;
        revisar = true;
        TeclaARevisar = 0;
    }

    private void SpawnMate()
    {
        // Sets the countdown that SpawnMate's own Update reads once its object is active.
        spawnMate.temp = 4.4f;
        spawnMate.gameObject.SetActive(true);
        GetComponent<Reproductor>().ReproducirEnUniversal(1, 0.5f, false);
        TeclaARevisar = 0;
        PorBorrar = true;
    }
}
