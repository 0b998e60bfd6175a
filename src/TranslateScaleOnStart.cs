using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// attached on intro lands, following design choice.
public class TranslateScaleOnStart : MonoBehaviour
{
    public float scale;
    public Vector3 translate;
    Vector3 iniScale;
    Vector3 iniPos;

    public int nb_iter;
    public float time_transition; // time for a transition
    // Start is called before the first frame update
    void Start()
    {
        iniPos = transform.position;
        iniScale = transform.localScale;
        StartCoroutine(InBetween());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs once on start, from the starting state to scale times its size and translate, over
    /// nb_iter + 1 steps.
    /// </summary>
    IEnumerator InBetween()
    {
        // nb_iter of 0 gives a NaN t and an endless wait, so it must be at least 1.
        for(int i = 0; i <= nb_iter; i++){
            float t = i / (float) nb_iter;
            transform.localScale = iniScale*(1f - t + t*scale);
            transform.position = iniPos + t*translate;
            Debug.Log("x is now "+transform.position.x);
            // Each of the steps waits time_transition / nb_iter, so the whole run takes slightly
            // longer than time_transition.
            yield return new WaitForSeconds(time_transition / nb_iter);
        }
        yield break;
    }
}
