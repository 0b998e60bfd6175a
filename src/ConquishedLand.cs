using UnityEngine;

// Attached on conquished_tile prefab, utilised in levels, when the player chooses to conquish a land titulary, immediately discover the next land.
public class ConquishedLand : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() {
        // Needs exactly one object tagged GameManager in the scene, or this lookup fails.
        GameManager manager = GameObject.FindGameObjectWithTag("GameManager")
                                         .GetComponent<GameManager>();

        // Runs once on spawn, so a conquered tile reveals its 3x3 neighbourhood as soon as it is
        // created.
        manager.discoverAround(gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
