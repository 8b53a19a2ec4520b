/*
 * Starts the nature ambience and the courier soundtrack when the phase's Start runs.
 */
using UnityEngine;

namespace JalleLor
{
    public class CourierPhase :Phase
    {
        public CourierPhase()
        {
        }
        private void Start()
        {
            MusicSystem.PlayAmbience(Ambiences.AmbiencesDictionary["Nature"]);
            MusicSystem.PlaySong(Songs.SongDictionary["Courier"]);
        }
    }
}
