/*
 * Plays an exit sound, restores normal time so the scaled-time Invoke can fire, then quits 0.3
 * seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BotonSalir : MonoBehaviour
{
    public AudioSource reproductor;
    public AudioClip audioSalir;

    public void SalirDelJuego()
    {
        reproductor.PlayOneShot(audioSalir);
        Time.timeScale = 1f;
        Invoke("SalirDeVerdad", 0.3f);
    }

    void SalirDeVerdad()
    {
        Application.Quit();
    }
}
