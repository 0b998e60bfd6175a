/*
 * Animates a clicked sprite out and back: a click plays a sound and starts a coroutine that scales
 * it toward scale times its size and moves it by translate in 11 steps, holds for time_upscale,
 * then reverses those steps, while is_scaled ignores clicks until it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


// attached on screen levels, on click performs animation.
public class TranslateAndScaleOnClick : MonoBehaviour
{
    public AudioClip onClick;
    public float scale;
    public Vector3 translate;
    bool is_scaled;
    public float time_transition; // time for a transition
    public float time_upscale; // time it stays scaled.

    // Start is called before the first frame update
    void Start()
    {
        is_scaled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnMouseDown()
    {
        Debug.Log("Clicked!");
        if(!is_scaled){
            gameObject.GetComponent<AudioSource>().PlayOneShot(onClick);
            StartCoroutine(GrowMoveAndReturn());
        }
    }
    IEnumerator GrowMoveAndReturn()
    {
        Vector3 iniPos = transform.position;
        Vector3 iniScale = transform.localScale;

        is_scaled = true;

        int nb_iter = 10;
        for(int i=0; i <= nb_iter; i++){
            float t = i / (float) nb_iter;
            // With scale 2, t = 0.5 gives a factor of 1.5; t runs 0, 0.1 up to 1, so both ends are
            // reached.
            transform.localScale = iniScale*(1f - t + t*scale);
            transform.position = iniPos + t*translate;
            Debug.Log("x is now "+transform.position.x);
            yield return new WaitForSeconds(time_transition / nb_iter);
        }
        yield return new WaitForSeconds(time_upscale);
        for(int i=0; i <= nb_iter; i++){
            float t = i / (float) nb_iter;
            // Mirrors the first loop: the factor goes from scale back to 1 and the position
            // returns to its start.
            transform.localScale = iniScale*(t + scale*(1f-t));
            transform.position = iniPos + translate*(1f-t);
            yield return new WaitForSeconds(time_transition / nb_iter);
        }
        is_scaled = false;

        yield break;
    }
}
