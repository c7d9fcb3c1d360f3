/*
 * Loads a scene in the background while holding back its activation. The order is SetSceneToLoad,
 * then StartLoading, then ActivateScene. Until activation is allowed, Unity keeps the operation
 * waiting near 0.9 progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreloadScene : MonoBehaviour {

    public AsyncOperation async;
    private string sceneToLoad;

    public PreloadScene(string sceneToLoad)
    {
        this.sceneToLoad = sceneToLoad;
    }

	void Start () {
 
    }

    IEnumerator Loadd(string sceneToLoad)
    {
        Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
        async = Application.LoadLevelAsync(sceneToLoad);
        async.allowSceneActivation = false;  
        yield return async;
    }
    /// <summary>
    /// Must run before ActivateScene, because async is only assigned once the coroutine starts.
    /// </summary>
    public void StartLoading()
    {
        StartCoroutine(Loadd(sceneToLoad));
    }

    public void ActivateScene()
    {
        async.allowSceneActivation = true;
    }

    public void SetSceneToLoad(string sceneToLoad)
    {
        this.sceneToLoad = sceneToLoad;
    }
    public string GetSceneToLoad()
    {
        return sceneToLoad;
    }


    void Update () {
		
	}
}
