using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayLoop : MonoBehaviour
{
    // Start is called before the first frame update

    public AudioClip[] clips;

    IEnumerator OneMoreLoop()
    {
        int clip_number = 0;
        while(true){
            // Plays the clips one after another, forever, waiting for each clip's length before
            // the next.
            GetComponent<AudioSource>().PlayOneShot(clips[clip_number]);
            yield return new WaitForSeconds(clips[clip_number].length);
            clip_number = (clip_number + 1) % clips.Length;
        }
    }

    void Start()
    {
        StartCoroutine(OneMoreLoop());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
