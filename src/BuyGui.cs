using UnityEngine;
using System.Collections;

/// <summary>
/// Swaps to the clicked sprite on mouse down, then removes its own object one second later.
/// </summary>
public class BuyGui : MonoBehaviour
{
    public Sprite clicked;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnMouseDown()
    {
        StartCoroutine(GetClicked());
    }

    public IEnumerator GetClicked()
    {
        GetComponent<SpriteRenderer>().sprite = clicked;
        // The clicked sprite stays visible for this one second before the object is destroyed.
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
