/*
 * Starts loading the Game scene in the background when this object starts, then loads it by name
 * once that operation completes.
 */
using UnityEngine;
using System.Collections;

public class GameSceneLoading : MonoBehaviour
{
    IEnumerator Start()
    {
        AsyncOperation async = Application.LoadLevelAsync("Game");

        yield return async;

        Application.LoadLevel("Game");
    }
}
