/*
 * Starts the game from the main menu on Return or on a button call. It plays a sound at the menu
 * slider's volume, fades the menu out and loads build scene 1 half a second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Empezar : MonoBehaviour
{

    public Animator menuAnimator;
    public Animator startAnimator;
    public Animator exitAnimator;

    public Animator IdiomaAnimator;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            CambiarAZona1();
        }
    }


    public BarraVolumenMenuP volumenScript;
    public AudioSource reproductor;
    public AudioClip AudioPlay;

    public void CambiarAZona1()
    {
        reproductor.volume = volumenScript.Volumen;

        reproductor.PlayOneShot(AudioPlay);

        IdiomaAnimator.SetTrigger("Desaparecer");

        menuAnimator.SetTrigger("Desaparecer");
        startAnimator.SetTrigger("Desaparecer");
        exitAnimator.SetTrigger("Desaparecer");


        // The delay lets the sound and the "Desaparecer" animations run before the scene is
        // replaced.
        Invoke("CambiarReal", 0.5f);


    }
    private void CambiarReal()
    {

        SceneManager.LoadScene(1);

    }
}
