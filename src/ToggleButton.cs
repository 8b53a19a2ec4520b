/*
 * On/off state flipped by each click; every assignment to Toggled, including the false set in
 * Start, calls UpdateState, which subclasses override.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleButton : MonoBehaviour, IPointerClickHandler
{
	private bool toggled = false;

	public bool Toggled
	{
		get { return toggled; }
		set
		{
			toggled = value;
			UpdateState();
		}
	}

	public void Start()
	{
		Toggled = false;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Toggled = !Toggled;
	}

	protected virtual void UpdateState() { }

	void Update()
    {
        
    }
}
