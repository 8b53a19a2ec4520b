/*
 * Loads the scene named in SceneName when this object receives a UI pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour, IPointerClickHandler
{
    public string SceneName;

    void Start()
    {

    }

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		GameSceneManager.LoadScene(SceneName);
	}

    void Update()
    {

    }
}
