/*
 * Toggles the stored "Idioma" preference between "EN" and "ES" and relabels the menu's start, exit
 * and language texts to match; Start applies the stored choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class CambioIdiomaMenuP : MonoBehaviour
{
    public TMP_Text empezar;
    public TMP_Text salir;
    public TMP_Text idioma;
    private void Start()
    {
        CambiarIdioma();

    }

    public void CambiarIdiomaGeneral()
    {
        if (PlayerPrefs.GetString("Idioma", "EN") == "EN")
        {
            PlayerPrefs.SetString("Idioma", "ES");
        }

        else
        {
            PlayerPrefs.SetString("Idioma", "EN");
        }

        CambiarIdioma();

    }



    private void CambiarIdioma()
    {

        if (PlayerPrefs.GetString("Idioma", "EN") == "EN")
        {
            empezar.text = "Start";
            salir.text = "Exit";

            idioma.text = "EN";
        }

        // This read has no default: an unset preference was already handled by the English branch
        // above, and any other stored value changes no text.
        if (PlayerPrefs.GetString("Idioma") == "ES")
        {
            empezar.text = "Empezar";
            salir.text = "Salir";

            idioma.text = "ES";
        }

    }
}
