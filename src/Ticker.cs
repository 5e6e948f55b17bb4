using UnityEngine;

/// <summary>
/// A shared tick source. Subscribers to OnTickAction run every TiempoDeTicks seconds.
/// </summary>
public class Ticker : MonoBehaviour
{
    public  delegate void AccionDeTicks();
    public static event AccionDeTicks OnTickAction; //Esto es lo que llamaran los otros script, si quieren que lo que hagan se reproduzca por ticks
    public static float TiempoDeTicks;
    float _TiempoDeTicks;
    private void OnEnable()
    {
        // Ticks every 0.1 seconds, or 0.2 seconds in the ZonaNegra scene.
        TiempoDeTicks = 0.1f;
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ZonaNegra")
        {
            TiempoDeTicks *= 2;
        }
    }



    private void Update()
    {
        _TiempoDeTicks += Time.deltaTime;
        if (_TiempoDeTicks > TiempoDeTicks) //Sirve para establcer cada cuanto tiempo se reproduciran estos ticks, 1 = 1 segundo
        {
            // Resetting to zero drops the overshoot, so ticks drift slightly later than the set
            // interval.
            _TiempoDeTicks = 0;
            EventoTick();
        }
    }

    private void EventoTick()
    {
        

        OnTickAction?.Invoke();


    }

}
