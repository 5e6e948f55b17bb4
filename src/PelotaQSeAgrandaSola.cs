/*
 * Grows its object up to scale 30, then loads another scene and sets gravity for it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PelotaQSeAgrandaSola : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        float EscalFinal = 30;
        float Velocidad = 1;
        if (transform.localScale.x < EscalFinal)
        {
            // X and y grow by 30 per second, so from near zero the object reaches 30 in about one
            // second.
            transform.localScale += new Vector3(EscalFinal * Time.deltaTime / Velocidad, EscalFinal * Time.deltaTime / Velocidad, 0);
        }
        else
        {
            // From the scene named ZonaNegra it loads scene 1 with normal gravity. From any other
            // scene it loads scene 2 with gravity set to -1.
            if (SceneManager.GetActiveScene().name == "ZonaNegra")
            {
                SceneManager.LoadScene(1);
                Physics2D.gravity = new Vector2(0, -9.81f);
            }
            else
            {
                SceneManager.LoadScene(2);
                Physics2D.gravity = new Vector2(0, -1);
            }
        }
    }
}
