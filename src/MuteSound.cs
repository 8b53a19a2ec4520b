/*
 * Toggle button that zeroes sound-effect volume while on; Awake finds the child icon before the
 * base Start first calls UpdateState.
 */
using UnityEngine;

public class MuteSound : ToggleButton
{
	
	private Mute muteIcon;
	
	void Awake()
	{
		muteIcon = GetComponentInChildren<Mute>();
	}
	
	protected override void UpdateState()
	{
		muteIcon.gameObject.SetActive(Toggled);

		if (Toggled)
		{
			MusicSystem.SetSoundEffectVolume(0f);
		}
		else
		{
			MusicSystem.SetSoundEffectVolume(1f);
		}
	}
	
	void Update()
	{
		
	}
}
