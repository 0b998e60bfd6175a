using UnityEngine;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The exit counts only once a neighbouring tile has been discovered or conquered.
    /// </summary>
    private void OnMouseDown() {
        GameManager manager = GameObject.FindGameObjectWithTag("GameManager")
                                         .GetComponent<GameManager>();
        if(manager.isNearDiscovered(gameObject)){
            PersistentManager p_manag = GameObject.FindGameObjectWithTag("PersistentManager")
                                    .GetComponent<PersistentManager>();
            // Needs the PersistentManager created at launch; it either loads the next level screen
            // or the win scene.
            p_manag.NextLevel();
        }
    }
}
