/*
 * Draws a hollow square between four child corner markers and keeps two edge colliders along it.
 * On the first Update it adds a looping LineRenderer 0.2 wide and two EdgeCollider2D components.
 * From then on, every frame copies the corner positions into the line and rebuilds both collider
 * outlines, so everything follows the corners as they move.
 */
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;

public class CuadradohuecoShape : MonoBehaviour
{
    private Transform[] esquinas;
    private LineRenderer lineRenderer;
    private EdgeCollider2D edgeCollider;
    private EdgeCollider2D edgeColliderInterno;
    

    // Update is called once per frame
    void Update()
    {   
        if(lineRenderer == null)
        {
            VarIn();
        }
        // Expects exactly four corners besides this object's own transform, to match positionCount
        // 4.
        for (int i = 0; i < esquinas.Length; i++)
        {
            lineRenderer.SetPosition(i, esquinas[i].position);
        }
        edgeCollider.points = CalcPuntos(false);
        edgeColliderInterno.points = CalcPuntos(true);
    }
    private void VarIn()
    {
        // Skip(1) drops this object's own transform, which GetComponentsInChildren returns first.
        esquinas = GetComponentsInChildren<Transform>().Skip(1).ToArray();
        lineRenderer = transform.AddComponent<LineRenderer>();
        lineRenderer.positionCount = 4;
        lineRenderer.loop = true;
        lineRenderer.startWidth = 0.2f; // Ajusta el ancho de la línea
        lineRenderer.endWidth = 0.2f;   // Ajusta el ancho de la línea

        edgeCollider = transform.AddComponent<EdgeCollider2D>();
        edgeColliderInterno = transform.AddComponent<EdgeCollider2D>();

        edgeCollider.points = CalcPuntos(false);
        edgeColliderInterno.points = CalcPuntos(true);
    }
    private Vector2[] CalcPuntos(bool Invertir)
    {
        float SetInvertir;
        if (Invertir)
        {
            SetInvertir = -1;
        }
        else
        {
            SetInvertir = 1;
        }
        // Each corner is shifted 0.1 on both axes, with the signs flipped for the inner collider.
        // This puts the two outlines on either side of the line, half its 0.2 width from the
        // corner.
        float medida = 0.1f;
        // The fifth point repeats the first so the edge collider closes the loop.
        Vector2[] puntos = new Vector2[]
            {
                esquinas[0].transform.position +new Vector3(medida,-medida)*SetInvertir,
                esquinas[1].transform.position +new Vector3(-medida,-medida)*SetInvertir,
                esquinas[2].transform.position +new Vector3(-medida,medida)*SetInvertir,
                esquinas[3].transform.position +new Vector3(medida,medida)*SetInvertir,
                esquinas[0].transform.position +new Vector3(medida,-medida)*SetInvertir,
            };
        // Edge collider points are local to this object, so the world points are brought into it.
        for (int i = 0; i < puntos.Length; i++)
        {
            puntos[i] = transform.InverseTransformPoint(puntos[i]);
        }
        return puntos;
    }
}
