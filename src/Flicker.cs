using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attached on intro castles, cycle sprites par interval (effect fire flickering)
/// </summary>
public class Flicker : MonoBehaviour
{
    public Sprite[] sprites;
    public float interval;

    private int idx;
    void Start()
    {
        idx = 0;
        // Shows the first sprite straight away, so sprites must hold at least one element.
        GetComponent<SpriteRenderer>().sprite = sprites[idx];
        StartCoroutine(flicker());
    }

    IEnumerator flicker()
    {
        while(true){
            yield return new WaitForSeconds(interval);
            // Wraps the index around; with 3 sprites it goes 0, 1, 2, 0.
            idx = (idx+1) % sprites.Length;
            GetComponent<SpriteRenderer>().sprite = sprites[idx];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
