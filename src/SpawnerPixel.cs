using UnityEngine;

/// <summary>
/// A one-shot spawner. It drops one pixel at its own position, then destroys itself.
/// </summary>
public class SpawnerPixel : MonoBehaviour
{
    private ColocarArena colocarArena;

    private void Update()
    {
       // Waits one frame after finding the arena before placing anything.
       if(colocarArena == null)
        {
            colocarArena = ScriptStatic.scripStatic.colocarArena;
            return;
        }

        Vector2 Pos = CalcPos();

        Vector2 PosFix = colocarArena.CalcularPixel(Pos);


        colocarArena.ColocarPixel(PosFix);

        Destroy(gameObject);

    }

    /// <summary>
    /// Same clamping as MousePos, but with no nosepuede flag, so a spawner outside the square still
    /// places a pixel on the nearest edge cell.
    /// </summary>
    private Vector2 CalcPos()
    {
        Vector2 pos = transform.position;
        
            float ancho = ScriptStatic.scripStatic.Ancho / 2;
            float PositivoNegativoX; //El X de la posición corregido para no salir de el limite

            if (pos.x >= ancho) //Hacemos que no se pueda poner fuera del cuadrado
            {
                PositivoNegativoX = ancho - 0.1f;
            }
            else if (pos.x <= -ancho)
            {
                PositivoNegativoX = -ancho + 0.1f;
            }
            else
            {
                PositivoNegativoX = pos.x;
            }


            float PositivoNegativoY;  //El Y de la posición corregido para no salir de el limite

            if (pos.y >= ancho) //Hacemos que no se pueda poner fuera del cuadrado
            {
                PositivoNegativoY = ancho - 0.1f;
            }
            else if (pos.y <= -ancho)
            {
                PositivoNegativoY = -ancho + 0.1f;
            }
            else
            {
                PositivoNegativoY = pos.y;
            }

            return new Vector3(PositivoNegativoX + ancho, PositivoNegativoY + ancho, 0); //ponemos la posicion del mouse adaptado a la ventana del juego
        
    }
}
