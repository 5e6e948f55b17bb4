/*
 * Counts temp down in unscaled time; when it crosses zero, it creates one mate and deactivates
 * this object.
 */
using UnityEngine;

public class SpawnMate : MonoBehaviour
{
    public float temp;
    public GameObject mate;

    // Update is called once per frame
    void Update()
    {
        if (temp > 0)
        {
            temp -= Time.unscaledDeltaTime;
            if (temp <= 0)
            {
                Instantiate(mate);
                gameObject.SetActive(false);
            }
        }
    }
}
