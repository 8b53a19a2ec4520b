/*
 * Ambience pairs a display name with an event path, and Ambiences fills a static lookup once,
 * keyed by the same names, which the phases read when they call MusicSystem.PlayAmbience.
 */
using System.Collections.Generic;

public class Ambience
{
    public string EventLocation;
    public string Name;
    public Ambience(string name, string eventLocation)
    {
        EventLocation = eventLocation;
        Name = name;
    }
}

public static class Ambiences
{
    public static Dictionary<string, Ambience> AmbiencesDictionary;
    static Ambiences()
    {
        AmbiencesDictionary = new Dictionary<string, Ambience>();
        // Dictionary.Add throws on a repeated key, so each entry needs its own key.
        AmbiencesDictionary.Add("Birds", new Ambience("Birds", "event:/Ambience/Birds"));
        AmbiencesDictionary.Add("Nature", new Ambience("Nature", "event:/Ambience/Nature"));
        AmbiencesDictionary.Add("Sea", new Ambience("Sea", "event:/Ambience/Sea"));
    }
}
