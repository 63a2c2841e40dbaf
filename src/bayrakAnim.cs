/*
 * Plays a flipbook by activating one GameObject of bayrakAnimler at a time every 0.07 s and hiding
 * the previous one. It hides the last frame at the end of a pass, then starts the coroutine again
 * to repeat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class bayrakAnim : MonoBehaviour {

    public GameObject[] bayrakAnimler;

    IEnumerator Start()
    {
        for (int i = 1; i <= bayrakAnimler.Length - 1; i++)
        {
            bayrakAnimler[i - 1].SetActive(false);
            bayrakAnimler[i].SetActive(true);

            yield return new WaitForSeconds(0.07f);

            if(i == bayrakAnimler.Length - 1){
                bayrakAnimler[i].SetActive(false);
            }
        }

        StartCoroutine(Start());

    }


}
