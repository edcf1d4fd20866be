/*
 * On Start, loads the scene at build index 1 in the background with activation held, waits delay
 * seconds, raises onStartLoad, then releases activation. The static FinishedLoading flag is shared
 * by every instance and stays false from the start of the load until the operation's completed
 * event fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MelveVioLoadNextScene : MonoBehaviour
{
    [SerializeField] UnityEvent onStartLoad = new UnityEvent();
    [SerializeField] private float delay = 2;

    private static bool finishedLoading = true;
    public static bool FinishedLoading
    {
        get
        {
            return finishedLoading;
        }
        private set
        {
            finishedLoading = value;
        }
    }

    private void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        MelveVioLoadNextScene.FinishedLoading = false;

        var sceneLoader = SceneManager.LoadSceneAsync(1);
        
        sceneLoader.allowSceneActivation = false;
        sceneLoader.completed += SceneLoader_completed;

        yield return new WaitForSeconds(delay);

        onStartLoad.Invoke();
        // While activation is held, Unity stops progress at 0.9, so this loop waits for the data
        // to finish loading.
        while (sceneLoader.progress < 0.9f)
        {
            yield return null;
        }
        sceneLoader.allowSceneActivation = true;
    }

    private void SceneLoader_completed(AsyncOperation obj)
    {
        FinishedLoading = true;
    }
}
