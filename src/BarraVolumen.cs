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
        // This runs on every enable, so the listener of the last enable is removed first and one
        // change saves once.
        sliderVol.onValueChanged.RemoveAllListeners();
        sliderVol.onValueChanged.AddListener(v =>
        {
            Volumen = v;
            PlayerPrefs.SetFloat("Volumen", Volumen);
            ScriptStatic.scripStatic.VolumenGeneral = Volumen;

        });
    }
}
