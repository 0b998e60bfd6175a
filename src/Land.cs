using UnityEngine;

public class Land : MonoBehaviour
{
    public GameObject conquishedLand;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnMouseDown() {
        GameManager manager = GameObject.FindGameObjectWithTag("GameManager")
                                         .GetComponent<GameManager>();
        // Clicks are ignored while the monsters are taking their turn.
        if(manager.clicksLocked()){
            return;
        }
        manager.LandTileClicked(this.gameObject);
    }
}
