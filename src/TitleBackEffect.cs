/*
 * Lengthens its y-scale by 2 to 5, rises 3 units per frame, and is destroyed once within 40 units
 * of local y=0.
 */
using UnityEngine;

public class TitleBackEffect : MonoBehaviour
{
    void Start()
    {
        transform.localScale += Vector3.up * Random.Range(2, 6);
    }

    void Update()
    {
        transform.Translate(Vector3.up * 3);

        if(transform.localPosition.y > -40.0f && transform.localPosition.y < 40.0f)
        {
            Destroy(this.gameObject);
        }
    }
}
