using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YouLost : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        PersistentManager p_manag = GameObject.FindGameObjectWithTag("PersistentManager")
                            .GetComponent<PersistentManager>();

        // Stays on the loss screen for two seconds, then restarts from level 1.
        yield return new WaitForSeconds(2.0f);
        p_manag.RestartToFirstLevel();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
