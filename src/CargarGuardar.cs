/*
 * Stores named flags as PlayerPrefs integers 1 or 0. On a real change, it refreshes the GUI
 * buttons and, for "Size" flags, the placing tool's slider lock.
 */
using UnityEngine;
using UnityEngine.UI;


public class CargarGuardar : MonoBehaviour
{
    public GUIScript guiScript;


    public bool CargarDato(string nombreDato)
    {
        if (PlayerPrefs.GetInt(nombreDato, 0) == 1)
            return true;
        else
            return false;
    }

    public void GuardarDato(string nombreDato, bool Dato)
    {
        int num;
        if (Dato)
        {
            num = 1;
        }

        else
        {
            num = 0;
        }


        // Writes only when the stored value differs, so saving the same flag twice triggers no
        // refresh; an unset key counts as false.
        if (PlayerPrefs.GetInt(nombreDato, 0) != num)
        {
            PlayerPrefs.SetInt(nombreDato, num);
            guiScript.ComprobarBotones();
            if (nombreDato.Contains("Size"))
            {
                if (!ScriptStatic.scripStatic.colocador.placing || ScriptStatic.scripStatic.colocador.pBall)
                {
                    ScriptStatic.scripStatic.colocador.bloqSlider(nombreDato);

                }
            }

        }


    }

    public void BorrarDatos()
    {
        PlayerPrefs.DeleteAll();

        guiScript.ComprobarBotones();

    }
}
