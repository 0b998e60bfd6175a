using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Destroys its object a set number of seconds after it is clicked.
/// </summary>
public class DestroyOnClick : MonoBehaviour
{
    public float wait;    
    // Attached on all intro assets, on all start scene assets and all victory/defeat assets, destroy on click.
    void Start() {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnMouseDown()
    {
        Debug.Log("Clicked!");
        StartCoroutine(LifeSpan());
    }
    IEnumerator LifeSpan()
    {
        // With wait at zero the object is still removed only after yielding, not within the click
        // handler.
        yield return new WaitForSeconds(wait);
            Destroy(gameObject);
        yield break;
    }

}
