/*
 * Turns a placeholder object into a spring-linked water surface on its first Update, then destroys
 * the placeholder. It creates an "Agua" object with the same transform and puts the sprite shape
 * instance in as child 0. It then adds CantDePuntos point objects along the top edge as children 1
 * onward, each a rotation-locked Rigidbody2D with a trigger circle and an EmpujarCadaPunto.
 * Springs anchor every point and tie it to its neighbours, and SpriteShapeAgua, added last, draws
 * the surface from those children.
 */
using UnityEngine;
using System;
using Unity.VisualScripting;

public class AguaScript : MonoBehaviour
{
    [Range(3, 200)]
    public int CantDePuntos;
    [Range(1, 200)]
    public float frecuencia;
    [Range(0, 1)]
    public float damping;
    private float Altura;
    private float Ancho;
    private GameObject Agua;

    private GameObject[] PuntosDeAgua;
    private bool Generado;

    void Update()
    {
        if (!Generado)
        {
            GenerarAgua();
            Generado = true;
        }
    }

    private void GenerarAgua()
    {
        Ancho = gameObject.transform.localScale.x;
        Altura = gameObject.transform.localScale.y;

        PuntosDeAgua = new GameObject[CantDePuntos];
        Agua = new GameObject("Agua");
        Agua.transform.position = transform.position;
        Agua.transform.rotation = transform.rotation;
        Agua.transform.localScale = transform.localScale;

        GameObject aguaSpriteShape = Instantiate(ScriptStatic.scripStatic.AguaSpriteShape);
        aguaSpriteShape.transform.parent = Agua.transform;

        for (int i = 0; i < CantDePuntos; i++)
        {
            float posx;
            if (i == 0)
            {
                posx = 0;
            }
            else
            {
                // Even spacing from 0 to Ancho. Ancho 10 with 5 points gives 0, 2.5, 5, 7.5 and
                // 10, which the -Ancho/2 shift below turns into -5 to 5.
                posx = (Ancho / (CantDePuntos - 1)) * i;
            }

            float posy = Altura / 2;

            PuntosDeAgua[i] = new GameObject("Punto: " + i.ToString());
            PuntosDeAgua[i].transform.position = transform.position + new Vector3(posx - (Ancho / 2), posy, 0);
            PuntosDeAgua[i].transform.parent = Agua.transform;
            PuntosDeAgua[i].transform.tag = "Punto";

            PuntosDeAgua[i].AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            // Just under half the point spacing: Ancho 10 with 50 points gives about 0.093. The
            // collider sits almost one radius below its point.
            float radio = (Ancho / CantDePuntos) / 2.15f;
            CircleCollider2D cc = PuntosDeAgua[i].AddComponent<CircleCollider2D>();
            cc.radius = radio;
            cc.isTrigger = true;
            cc.offset = new Vector2(0, (-radio) / 1.15f);
        }

        for (int i = 0; i < CantDePuntos; i++)
        {
            // With no connected body, this spring ties the point to a fixed world position, so the
            // surface springs back. Its frequency and damping stay at the component defaults.
            PuntosDeAgua[i].transform.AddComponent<SpringJoint2D>().autoConfigureConnectedAnchor = true;
            SpringJoint2D sj;

            // End points get one neighbour spring and middle points get two, all with the same
            // frequency and damping.
            if (i == 0)
            { //Primera Parte de la Agua
                sj = PuntosDeAgua[i].transform.AddComponent<SpringJoint2D>();
                sj.connectedBody = PuntosDeAgua[i + 1].transform.GetComponent<Rigidbody2D>();
            }
            else if (i == CantDePuntos - 1)
            {//Ultima Parte de la Agua
                sj = PuntosDeAgua[i].transform.AddComponent<SpringJoint2D>();
                sj.connectedBody = PuntosDeAgua[i - 1].transform.GetComponent<Rigidbody2D>();
            }
            else
            {
                sj = PuntosDeAgua[i].transform.AddComponent<SpringJoint2D>();
                sj.connectedBody = PuntosDeAgua[i + 1].transform.GetComponent<Rigidbody2D>();

                SpringJoint2D sj2 = PuntosDeAgua[i].transform.AddComponent<SpringJoint2D>();
                sj2.connectedBody = PuntosDeAgua[i - 1].transform.GetComponent<Rigidbody2D>();
                sj2.frequency = frecuencia;
                sj2.dampingRatio = damping;
            }

            sj.frequency = frecuencia;
            sj.dampingRatio = damping;
            PuntosDeAgua[i].AddComponent<EmpujarCadaPunto>();
        }

        // SpriteShapeAgua reads child 0 as the sprite shape and children 1 onward as the surface
        // points.
        Agua.AddComponent<SpriteShapeAgua>();

        // Only the generated Agua object remains.
        Destroy(gameObject);
    }
}
