/*
 * Every seven to eleven minutes of real time, loads a scene picked at random from build indices 0
 * to 5, and keeps repeating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RandomLoadLevel : MonoBehaviour {
    void Start()
    {
        StartCoroutine(LevelLoadTimer());
    }

    IEnumerator LevelLoadTimer()
    {
        while (true)
        {
            // Realtime waiting ignores Time.timeScale, so slowing or pausing game time does not
            // delay the switch.
            yield return new WaitForSecondsRealtime(Random.Range(7*60f, 11*60f));     //wait between 7 and 11 minutes

            StartCoroutine(LoadRandomLevel());
        }
    }

    IEnumerator LoadRandomLevel()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(Random.Range(0,6));      //load one of 6 pieces

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
