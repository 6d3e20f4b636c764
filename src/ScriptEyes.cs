/*
 * Squashes the object vertically at random intervals, first after 0 to 10 s and then every 5 to 15
 * s.
 */
using UnityEngine;
using System.Collections;

public class ScriptEyes : MonoBehaviour
{
    float timer;

    void OnEnable()
    {
        transform.localScale = Vector3.one;
    }

    void Start()
    {
        timer = Random.Range (0f, 10f);
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            StartCoroutine( AnimZmurk() );
            timer = Random.Range (5f, 15f);
        }
    }

    IEnumerator AnimZmurk()
    {
        float t = 0;
        while( t < 1f )
        {
            // Y scale follows 1 - sin(tπ) and dips to 0 at t = 0.5; t grows by 4 per second, so
            // one squash lasts about 0.25 s.
            transform.localScale = Vector3.one - (Vector3.up * Mathf.Sin( t * Mathf.PI ));
            yield return null;
            t += 4f * Time.deltaTime;
        }
        transform.localScale = Vector3.one;
    }

}
