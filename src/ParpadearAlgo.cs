/*
 * Switches Objeto on or off once per second of unscaled time, so the blinking continues even when
 * the game's time scale is 0.
 */
using UnityEngine;

public class ParpadearAlgo : MonoBehaviour
{
    public GameObject Objeto;

    private float temp;

    private void Update()
    {
        if (temp <= 0)
        {
            temp = 1.0f;
            if (Objeto.activeSelf)
            {
                Objeto.SetActive(false);
            }
            else
            {
                Objeto.SetActive(true);
            }
        }
        else
        {
            temp -= Time.unscaledDeltaTime;
        }
    }

}
