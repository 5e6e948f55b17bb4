/*
 * Draws a closed sprite-shape outline from this object's children, with the controller assigned in
 * the Inspector. The first Update builds the spline from the two bottom corners of the object's
 * bounds followed by children 1 onward. Each later Update only moves those child points, so the
 * child count must not grow after the first build.
 */
using UnityEngine;
using UnityEngine.U2D;

public class HexagonSpriteShape : MonoBehaviour
{
    public SpriteShapeController spriteShapeController;
    Spline spline;
    bool PuntosActualizados;
    SpriteShapeRenderer spriteShapeRenderer;
    // Start is called before the first frame update
    void Start()
    {
        // Spline points are in the controller's space. At the origin they match world positions,
        // as long as the controller has no rotation or scale.
        spriteShapeController.transform.position = Vector3.zero;

        spline = spriteShapeController.spline;
        spline.isOpenEnded = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PuntosActualizados)
        {
            spline.Clear();

            int CantidadDePuntos = transform.childCount;
            Vector3 posPVI = new Vector3(transform.position.x - transform.localScale.x / 2, transform.position.y - transform.localScale.y / 2, 0);//Primer Vertice Inferior
            Vector3 posUVI = new Vector3(transform.position.x + transform.localScale.x / 2, transform.position.y - transform.localScale.y / 2, 0);//Ultimo Vertice Inferior

            spline.InsertPointAt(0, posUVI);
            spline.SetHeight(0, 0);
            spline.InsertPointAt(1, posPVI);
            spline.SetHeight(1, 0);

            // Child 0 is skipped, and child n goes to spline index n+1, after the two corners.
            for (int Puntos = 1; Puntos < CantidadDePuntos; Puntos++)
            {
                Debug.Log(transform.GetChild(Puntos).name);
                spline.InsertPointAt(Puntos + 1, transform.GetChild(Puntos).position);
                spline.SetHeight(Puntos + 1, 0);
                spline.SetTangentMode(Puntos + 1, ShapeTangentMode.Continuous);
            }


            PuntosActualizados = true;
        }
        else
        {
            int CantidadDePuntos = transform.childCount;

            for (int Puntos = 1; Puntos < CantidadDePuntos; Puntos++)//Empieza en 1 ya que el punto 0 y 1 Son los del generador
            {
                spline.SetPosition(Puntos + 1, transform.GetChild(Puntos).position);
            }
        }
    }

}
