/*
 * Plays the bird ambience and song, and on each frame with a 0.5% chance spawns a bird obstacle 20
 * units ahead of the current player, flying left at speed 10.
 */
using BrineRo;
using UnityEngine;

namespace JalleLor
{
    public class HomingPigeonPhase : Phase
    {
        public HomingPigeonPhase()
        {
        }

        private void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            MusicSystem.PlayAmbience(Ambiences.AmbiencesDictionary["Birds"]);
            MusicSystem.PlaySong(Songs.SongDictionary["Bird"]);
        }

        private void Update()
        {
            if (Random.value <= 0.005f)
            {
                var go = Resources.Load<GameObject>("Obstacles/Bird");
                go = Instantiate(go);
                // The integer Random.Range excludes its maximum, so the vertical offset is -2, -1,
                // 0 or 1.
                go.transform.position = new Vector3(Singleton<PhaseManager>.Instance.CurrentPlayer.transform.position.x + 20, Singleton<PhaseManager>.Instance.CurrentPlayer.transform.position.y + Random.Range(-2,2));
                go.GetComponent<Enemy>().speed = 10;
            }
        }
    }
}
