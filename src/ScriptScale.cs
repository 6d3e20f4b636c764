/*
 * Pulses the object's scale between a slightly wide shape and a slightly tall one while enabled,
 * at a speed picked at random on each enable.
 */
using UnityEngine;
using System.Collections;

public class ScriptScale : MonoBehaviour
{
    [SerializeField] private Avatar avatar;
    float speed = 1f;

    void OnEnable()
    {
        // Speed runs from 1 to 1.4, and each half of the pulse takes about 1/speed seconds, so
        // about 0.8 s at 1.25.
        speed = UnityEngine.Random.Range(1, 1.4f);
        StartCoroutine ( AnimPulse() );
    }

    void OnDisable()
    {
        // Stopping here keeps a re-enable from running two pulse loops at once.
        StopAllCoroutines();
    }

    IEnumerator AnimPulse()
    {
        Vector3 from = new Vector3 (1.02f, 0.98f, transform.localScale.z);
        Vector3 to = new Vector3 (0.98f, 1.02f, transform.localScale.z);

        while( enabled )
        {
            float t = 0;
            while( t < 1f )
            {
                transform.localScale = Vector3.Lerp( from, to, t );

                yield return null;
                t += Time.smoothDeltaTime * speed;
            }
            transform.localScale = to;

            t = 0;
            while( t < 1f )
            {
                transform.localScale = Vector3.Lerp( to, from, t );
                
                yield return null;
                t += Time.smoothDeltaTime * speed;
            }
            transform.localScale = from;
        }
    }
}
