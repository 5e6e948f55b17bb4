/*
 * Loads the saved "Volumen" preference (0.75 when unset) into a menu slider and saves every later
 * slider change back.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarraVolumenMenuP : MonoBehaviour
{
    public Slider sliderVol;
    public float Volumen;

    private void Start()
    {
        Volumen = PlayerPrefs.GetFloat("Volumen", 0.75f);

        sliderVol.onValueChanged.AddListener(v =>
        {
            Volumen = v;
            PlayerPrefs.SetFloat("Volumen", Volumen);
        });

        sliderVol.value = Volumen;
    }
}
