/*
 * Logs a counter from 1 to 10 at 0.1 second steps, then runs a nested coroutine that waits about
 * five seconds, frame by frame, before logging done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoCo : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(myCoroutine());
	}

    IEnumerator myCoroutine() {
        int counter = 0;
        while (counter < 10) {
            counter++;
            Debug.Log("counter: " + counter);
            yield return new WaitForSeconds(0.1f);
        }
        Debug.Log("wait for 5 seconds");
        // Yielding the nested enumerator makes Unity run subRoutine and resume here only when it
        // ends, so done logs after ---stop.
        yield return subRoutine(5);
        Debug.Log("done");
    }

    IEnumerator subRoutine(float seconds) {
        float timer = 0;
        Debug.Log("---start");
        while (timer < seconds) {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("---stop");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
