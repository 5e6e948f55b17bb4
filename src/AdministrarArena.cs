/*
 * Keeps a row-major grid of sand pixel objects and moves them from cell to cell. Each grain
 * (ArenaCaida) calls ComprobarPixelEnDireccion and then MoverPixel. A move hands the grid slot to
 * the new index, puts the object at that cell's centre and renames it to the index, which the
 * grain later parses back as its own position. Row 0 is at the bottom, so a step of (0,-1)
 * subtracts Resolucion from the index.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdministrarArena : MonoBehaviour
{
    /// <summary>
    /// Cell index is x + y*Resolucion; null marks an empty cell.
    /// </summary>
    public List<GameObject> PixelesColocados;
    int Resolucion;
    float TamañoPixel;
    float proporcion = 0;
    float offset = 0;
    private float ancho;
    private float volMax;
    private float tempaudio;

    private void OnEnable()
    {
        Ticker.OnTickAction += Tick;
        volMax = 0.1f;
    }

    private void OnDisable()
    {
        Ticker.OnTickAction -= Tick;
    }
    /// <summary>
    /// Removes the arena on the first Ticker tick after its last grain child is gone.
    /// </summary>
    void Tick()
    {
        if(transform.childCount == 0)
        {
            Ticker.OnTickAction -= Tick;
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Cooldown that lets move sounds play at most once per 0.05 s.
        if(tempaudio > 0)
        {
            tempaudio -= Time.deltaTime;
        }
    }

    public void VariablesIniciales(int PixelesPorLado, float PixelSize)
    {
        PixelesColocados = new List<GameObject>(new GameObject[PixelesPorLado*PixelesPorLado]);
        Resolucion = PixelesPorLado;
        TamañoPixel = PixelSize;

        // The width is read after a delay of about one frame; until then ancho is 0 and placed
        // pixels lack the centring offset.
        Invoke("Ancho", Time.deltaTime);
    }

    private void Ancho()
    {
        ancho = ScriptStatic.scripStatic.Ancho / 2;
    }


    /// <summary>
    /// True only when the target cell lies inside the grid and is empty.
    /// </summary>
    public bool ComprobarPixelEnDireccion(int NumPixel, Vector2 Direccion)
    {
        Vector2 PixelNum = TransformarAVector(NumPixel);

        // Rejects horizontal steps that would wrap into another row. A pixel i columns from an
        // edge (i below 4) cannot move more than i columns toward it, so x=1 with Direccion.x=-2
        // fails.
        for (int i= 0; i < 4; i++)
        {
            if(PixelNum.x == i && Direccion.x < -i || PixelNum.x == Resolucion-1-i && Direccion.x > i)
            {
                return false;
            }
        }

        int numMover = NumPixel + Mathf.RoundToInt(Direccion.x + Direccion.y * Resolucion);


        // The index range check catches steps past the bottom or top row.
        if (numMover < 0 || numMover > Resolucion*Resolucion- 1|| PixelesColocados[numMover] != null)
        {
            return false;
        }

        return true;
    }

    public void MoverPixel(int NumPixel, Vector2 Direccion, int Audio, float volumen)
    {

        if(Audio != 0 && tempaudio <= 0)
        {
            tempaudio = 0.05f;
            float vol = volumen * volMax;
            float pitch = UnityEngine.Random.Range(0.9f, 0.95f);
            transform.GetComponent<Reproductor>().ReproducirAudioPitch(1, vol, pitch);
        }

        Vector2 PixelNum = TransformarAVector(NumPixel);

        if(PixelNum.x == 0 && Direccion.x == -1 || PixelNum.x == Resolucion-1 && Direccion.x == 1)
        {
        }
        else
        {
            // No range check here, so callers check with ComprobarPixelEnDireccion first.
            int numMover = NumPixel + Mathf.RoundToInt(Direccion.x + Direccion.y * Resolucion);

            if (PixelesColocados[numMover] == null)
            {
                PixelesColocados[numMover] = PixelesColocados[NumPixel];
                PixelesColocados[NumPixel] = null;//El anterior es null
                Vector2 PosXPixelYN = TransformarAVector(numMover);
                // Cell centre shifted by -ancho on both axes. TamañoPixel 0.1 and cell (3,2) give
                // (0.35, 0.25) before the shift.
                PosXPixelYN = new Vector2(PosXPixelYN.x*TamañoPixel+ TamañoPixel/2, PosXPixelYN.y * TamañoPixel + TamañoPixel / 2) + new Vector2(-ancho, -ancho);
                PixelesColocados[numMover].transform.position = PosXPixelYN;
                PixelesColocados[numMover].transform.name = numMover.ToString();
            }
        }
    }

    private Vector2 TransformarAVector(int PosNum)
    {
        // Resolucion 10 and PosNum 23 give numY 2 and x 3.
        int numY = Mathf.FloorToInt(PosNum/Resolucion);
        return new Vector2(PosNum - numY * Resolucion + proporcion, numY + proporcion);
    }
}
