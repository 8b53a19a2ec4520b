/*
 * Maps sound effect keys to event paths; PhaseManager plays the Explosion entry when it replaces
 * the player.
 */
using System.Collections.Generic;

public static class SoundEffects
{
    public static Dictionary<string, string> SoundEffectDictionary;
    static SoundEffects()
    {
        SoundEffectDictionary = new Dictionary<string, string>();
        SoundEffectDictionary.Add("Explosion", "event:/SFX/Explosion");
    }
}
