/*
 * Song holds a name, an event path and a list of parameter strings, and Songs builds a static
 * lookup keyed by the short names the phases pass to MusicSystem.PlaySong.
 */
using System.Collections.Generic;

public class Song
{

    public string Name;
    public List<string> Parameters;
    public string EventLocation;
    public Song(string name, string eventLocation, List<string> parameters)
    {
        // Items are copied into a fresh list, so the caller's list can change afterward without
        // affecting the song; a null list makes AddRange throw.
        Parameters = new List<string>();
        EventLocation = eventLocation;
        Name = name;
        Parameters.AddRange(parameters);
    }
    public Song(string name, string eventLocation)
    {
        Parameters = new List<string>();
        EventLocation = eventLocation;
        Name = name;
    }
}

public static class Songs
{
    public static Dictionary<string, Song> SongDictionary;
    static Songs()
    {
        SongDictionary = new Dictionary<string, Song>();
        SongDictionary.Add("Bird", new Song("Birds", "event:/Soundtracks/Bird"));
        SongDictionary.Add("Water", new Song("Nature", "event:/Soundtracks/Water"));
        SongDictionary.Add("Courier", new Song("Sea", "event:/Soundtracks/Courier"));
    }
}
