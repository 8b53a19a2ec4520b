// Stand-in for FMOD Studio's Unity integration: keeps the events that play with their volumes and prints each start; no sound.
using System;
using System.Collections.Generic;
using FMOD.Studio;

namespace FMODUnity
{
	public static class RuntimeManager
	{
		public static readonly List<EventInstance> Playing = new List<EventInstance>();

		public static EventInstance CreateInstance(string path)
		{
			return new EventInstance(path);
		}
	}
}

namespace FMOD.Studio
{
	public class EventInstance
	{
		public readonly string Path;

		public float Volume = 1f;

		internal EventInstance(string path)
		{
			Path = path;
		}

		public void start()
		{
			FMODUnity.RuntimeManager.Playing.Add(this);
			Console.WriteLine("FMOD: start " + Path + " at volume " + Volume);
		}

		public void stop()
		{
			FMODUnity.RuntimeManager.Playing.Remove(this);
		}

		public void setVolume(float volume)
		{
			Volume = volume;
		}

		/// <summary>
		/// Frees the instance once it has played; with no sound here, that is at once.
		/// </summary>
		public void release()
		{
			stop();
		}
	}
}
