using UnityEngine;

/// attached to intro assets, randomize the sprite the intro asset will use to actually play.
public class RandomSprite : MonoBehaviour
{
    public Sprite[] sprites;
    // Start is called before the first frame update
    void Start()
    {
        // The int overload excludes the upper bound, so every sprite index is possible; sprites
        // must not be empty.
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0,sprites.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
