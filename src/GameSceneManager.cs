/*
 * Loads a scene by name at once, or from a coroutine after a delay in seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneManager : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

	public static void LoadScene(string name)
	{
		SceneManager.LoadScene(name);
	}

    public static IEnumerator LoadSceneDelayed(string name, float time)
    {
        float timeGone = 0f;

        // With a time of zero or less the loop is skipped and the scene loads on the first step.
        while (timeGone < time)
        {
            timeGone += Time.deltaTime;
            yield return null;
        }

        LoadScene(name);
    }
}
