/*
 * Each Space press plays the Animation on obj; OverShow is a coroutine that deactivates a
 * transform after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour {
    public Transform obj;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            
            // obj needs an Animation component, or GetComponent returns null and Play throws.
            obj.GetComponent<Animation>().Play();
            
        }
    }
    IEnumerator OverShow(float timer,Transform obj)
    {
        yield return new WaitForSeconds(timer);
        obj.gameObject.SetActive(false);
    }
}
