using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Survives scene loads and cycles through Scene_names with the arrow keys, wrapping at both ends.
/// </summary>
public class ChangementScene : MonoBehaviour
{
    // Start is called before the first frame update

    public string[] Scene_names;
    int currentScene;
    static ChangementScene instance;
    void Start()
    {
        // The copy made when its own scene loads again gives way to the one kept alive.
        if (instance != null)
        {
            Destroy(transform.gameObject);
            return;
        }
        instance = this;
        // Keeps this object across scene loads so the arrow keys keep working in every listed
        // scene.
        DontDestroyOnLoad(transform.gameObject);
        currentScene = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            currentScene = (currentScene + 1) % Scene_names.Length;
            SceneManager.LoadScene(Scene_names[currentScene]);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // Adding Length before the modulo keeps the index non-negative; from 0 with 3 names it
            // wraps to 2.
            currentScene = (currentScene - 1 + Scene_names.Length) % Scene_names.Length;
            SceneManager.LoadScene(Scene_names[currentScene]);
        }
    }
}
