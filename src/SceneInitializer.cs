/*
 * Starts the song stored under "Bird" when the scene starts.
 */
using UnityEngine;

public class SceneInitializer : MonoBehaviour
{
    void Start()
    {
		// Play Song
		MusicSystem.PlaySong(Songs.SongDictionary["Bird"]);
    }

    void Update()
    {

    }
}
