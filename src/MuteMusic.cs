/*
 * Toggle button that zeroes music volume while on, restores full volume when off, and shows its
 * child Mute icon while on.
 */
using UnityEngine;

public class MuteMusic : ToggleButton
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
			MusicSystem.SetMusicVolume(0f);
		}
		else
		{
			MusicSystem.SetMusicVolume(1f);
		}
	}

    void Update()
    {
	
    }
}
