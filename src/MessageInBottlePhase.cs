/*
 * Sets the bottle player prefab path and the sea music when the phase starts, and on each frame
 * with a 0.5% chance places a mine 20 units ahead of the player and 3 units below its WaterLine,
 * drifting left at speed 3.
 */
using BrineRo;
using JalleLor;
using UnityEngine;

public class MessageInBottlePhase : Phase
{
    public MessageInBottlePhase()
    {
    }

	private void Start()
	{
		playerPrefabpath = "Players/MessageInBottlePlayer";
		MusicSystem.PlayAmbience(Ambiences.AmbiencesDictionary["Sea"]);
        MusicSystem.PlaySong(Songs.SongDictionary["Water"]);
	}
    private void Update()
    {
        if (Random.value <= 0.005f)
        {
            var go = Resources.Load<GameObject>("Obstacles/Mine");
            go = Instantiate(go);
            go.transform.position = new Vector3(Singleton<PhaseManager>.Instance.CurrentPlayer.transform.position.x + 20, Singleton<PhaseManager>.Instance.CurrentPlayer.GetComponent<MessageInBottlePlayer>().WaterLine - 3);
            go.GetComponent<Enemy>().speed = 3;
        }
    }
}
