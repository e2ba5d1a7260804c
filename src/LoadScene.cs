/*
 * Waits one second, starts loading the "CryptApp" scene in the background with activation held
 * back, then lets it activate five seconds later and waits for completion.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadScene : MonoBehaviour
{
    AsyncOperation asyn;

    void Start()
    {
        asyn = null;

        StartCoroutine(LoadLandingScene());
    }

    IEnumerator LoadLandingScene()
    {
        yield return new WaitForSeconds(1f);

        asyn = SceneManager.LoadSceneAsync("CryptApp");
        asyn.allowSceneActivation = false;

        yield return new WaitForSeconds(5f);
        asyn.allowSceneActivation = true;
        yield return asyn;
    }
}
