using UnityEngine;

// attached on credits intro and story intro. Plays the sound on click.
public class SoundOnClick : MonoBehaviour
{
    public AudioClip sound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown() {
        // Needs an AudioSource on the same object.
        GetComponent<AudioSource>().PlayOneShot(sound);
    }
}
