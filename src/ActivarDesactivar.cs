/*
 * Unity component with public methods that hide one assigned object and flip two hint objects on
 * or off, each by setting the opposite of its current state.
 */
using UnityEngine;

public class ActivarDesactivar : MonoBehaviour
{
    public GameObject Objeto;
    public GameObject Pista;
    public GameObject PistaSecundaria;

    public void CerrarObjeto()
    {
        Objeto.SetActive(false);
    }

    public void AlternarPista()
    {
        // activeSelf reads only this object's own flag, so a hint under an inactive parent still
        // flips but stays hidden.
        if(Pista.activeSelf)
        {
            Pista.SetActive(false);
        }
        else
        {
            Pista.SetActive(true);
        }
        
    }

    public void AlternarPistaSecundaria()
    {
        if (PistaSecundaria.activeSelf)
        {
            PistaSecundaria.SetActive(false);
        }
        else
        {
            PistaSecundaria.SetActive(true);
        }

    }

}
