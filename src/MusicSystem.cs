using FMOD.Studio;
using FMODUnity;

/// <summary>
/// Plays the FMOD events: one song and one ambience at a time, and one-shot sound effects.
/// </summary>
public static class MusicSystem
{
	private static EventInstance song;
	private static EventInstance ambience;

	private static float musicVolume = 1f;
	private static float soundEffectVolume = 1f;

	public static void PlaySong(Song newSong)
	{
		song = Replace(song, newSong.EventLocation, musicVolume);
	}

	public static void PlayAmbience(Ambience newAmbience)
	{
		ambience = Replace(ambience, newAmbience.EventLocation, soundEffectVolume);
	}

	public static void PlaySoundEffect(string eventLocation)
	{
		Replace(null, eventLocation, soundEffectVolume).release();
	}

	// Music volume applies to the song now and to later songs.
	public static void SetMusicVolume(float volume)
	{
		musicVolume = volume;
		if (song != null)
		{
			song.setVolume(volume);
		}
	}

	// Sound effect volume applies to later effects and to the ambience, now and later.
	public static void SetSoundEffectVolume(float volume)
	{
		soundEffectVolume = volume;
		if (ambience != null)
		{
			ambience.setVolume(volume);
		}
	}

	/// <summary>
	/// Stops and releases what played before in the slot, then starts the event at the volume.
	/// </summary>
	private static EventInstance Replace(EventInstance previous, string eventLocation, float volume)
	{
		if (previous != null)
		{
			previous.stop();
			previous.release();
		}
		EventInstance instance = RuntimeManager.CreateInstance(eventLocation);
		instance.setVolume(volume);
		instance.start();
		return instance;
	}
}
