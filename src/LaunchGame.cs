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
        if (GameObject.FindGameObjectWithTag("PersistentManager") == null) Instantiate(persistentManager);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Screen");

    }
}
