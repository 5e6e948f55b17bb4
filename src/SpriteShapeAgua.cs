/*
 * Draws the Agua surface built by AguaScript as a closed sprite shape: the bottom-right and
 * bottom-left corners of the object's bounds, then the water points from left to right. Child 0
 * holds the SpriteShapeController, and the points are children 1 onward. Setup happens on the
 * first Update and the spline is built once. Later frames only move the point positions, clamped
 * so none drops to the bottom edge.
 */
using UnityEngine;
using UnityEngine.U2D;

public class SpriteShapeAgua : MonoBehaviour
{
    SpriteShapeController spriteShapeController;
    Spline spline;
    bool PuntosActualizados;
    SpriteShapeRenderer spriteShapeRenderer;
    private float LimiteInferior;
    private bool VariablesInicializadas;
    private Vector3 TargetPosition;
    private Vector3 CantidadAMoverse;
    private float temp;

    void Update()
    {
        if (!VariablesInicializadas)
        {
            // Runs once. The object is kept across scene loads and reported to ScriptStatic with
            // its height.
            spriteShapeController = transform.GetChild(0).GetComponent<SpriteShapeController>();
            spriteShapeRenderer = spriteShapeController.gameObject.GetComponent<SpriteShapeRenderer>();

            spline = spriteShapeController.spline;
            spline.isOpenEnded = false;

            spriteShapeController.transform.position = Vector3.zero;
            LimiteInferior = 0.05f;
            VariablesInicializadas = true;
            DontDestroyOnLoad(gameObject);
            ScriptStatic.scripStatic.NuevoAgua(gameObject, transform.localScale.y);
        }
        if (!PuntosActualizados)
        {
            spline.Clear();

            int PuntasDeAgua = transform.childCount;
            // A zero TargetPosition falls back to the current position for the bottom corners.
            if (TargetPosition == Vector3.zero)
            {
                TargetPosition = transform.position;
            }
            Vector3 posPVI = new Vector3(TargetPosition.x - transform.localScale.x / 2, TargetPosition.y - transform.localScale.y / 2, 0);//Primer Vertice Inferior
            Vector3 posUVI = new Vector3(TargetPosition.x + transform.localScale.x / 2, TargetPosition.y - transform.localScale.y / 2, 0);//Ultimo Vertice Inferior

            spline.InsertPointAt(0, posUVI);
            spline.SetHeight(0, 0);
            spline.InsertPointAt(1, posPVI);
            spline.SetHeight(1, 0);

            for (int Puntos = 1; Puntos < PuntasDeAgua; Puntos++)
            {
                spline.InsertPointAt(Puntos + 1, transform.GetChild(Puntos).position);
                spline.SetHeight(Puntos + 1, 0);
                spline.SetTangentMode(Puntos + 1, ShapeTangentMode.Continuous);
            }

            // Shown only once the spline holds every point.
            spriteShapeRenderer.enabled = true;
            PuntosActualizados = true;
        }
        else
        {
            int PuntasDeAgua = transform.childCount;

            for (int Puntos = 1; Puntos < PuntasDeAgua; Puntos++)//Empieza en 1 ya que el punto 0 y 1 Son los del generador
            {
                // The lowest allowed height is the bottom edge plus 0.05. Position y 0 and scale y
                // 4 give -1.95, so points stay above the bottom corners.
                float PosYLInferior = transform.position.y - transform.localScale.y / 2 + LimiteInferior;

                if (transform.GetChild(Puntos).position.y <= PosYLInferior)
                {
                    spline.SetPosition(Puntos + 1, new Vector3(transform.GetChild(Puntos).position.x, PosYLInferior, transform.GetChild(Puntos).position.z));
                }
                else
                {
                    spline.SetPosition(Puntos + 1, transform.GetChild(Puntos).position);
                }
            }
        }
    }
}
