using UnityEngine;
using UnityEngine.SceneManagement;

public class LaunchGame : MonoBehaviour
{
    public GameObject persistentManager;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnMouseDown()
    {
        // Makes the PersistentManager that the later scenes look up by tag, unless one is kept
        // from an earlier launch.
        GameObject p_manager = GameObject.FindGameObjectWithTag("PersistentManager");
        if (p_manager == null) p_manager = Instantiate(persistentManager);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Screen");

    }
}
