using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game volume slider. It writes to both PlayerPrefs and the shared ScriptStatic volume.
/// </summary>
public class BarraVolumen : MonoBehaviour
{
    public Slider sliderVol;
    float Volumen;

    void OnEnable()
    {
        sliderVol.value = ScriptStatic.scripStatic.VolumenGeneral;
        // This runs on every enable, so each re-enable adds another listener and one change
        // triggers several saves.
        sliderVol.onValueChanged.AddListener(v =>
        {
            Volumen = v;
            PlayerPrefs.SetFloat("Volumen", Volumen);
            ScriptStatic.scripStatic.VolumenGeneral = Volumen;

        });
    }
}
