using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Loads whichever scene sits at build-settings index 1, not a named scene.
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        yield return async;
    }
}
