using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// attached to the screen_level prefab, just selects the correct screen sprite to display.
public class LevelScreenSprite : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start(){
        PersistentManager p_manag = GameObject.FindGameObjectWithTag("PersistentManager")
                                    .GetComponent<PersistentManager>();
        // levels_screens must have at least one entry per level, or this throws.
        GetComponent<SpriteRenderer>().sprite = p_manag.levels_screens[p_manag.current_level];

        // Shows the level card for one second before loading the main game scene.
        yield return new WaitForSeconds(1f);

        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");

        yield break;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
