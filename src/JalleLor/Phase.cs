/*
 * Phase is the base for one level section: it places its background layers and, when destroyed,
 * removes them and every Enemy. PhaseManager holds the running phase and player. Each frame it
 * reads the last copy in the phase's first background layer, and when the player nears it,
 * instantiates the next phase prefab there, swaps in that phase's player and destroys the old
 * phase.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JalleLor
{
    public abstract class Phase : MonoBehaviour
    {

        private const int Seed = 315885;

        public string Name;

        public GameObject[] BackgroundPrefabs;
        public List<GameObject> BackgroundInstances = new List<GameObject>();

        public string playerPrefabpath;

        protected Phase() { }

        protected void Awake()
        {
        }

        private void NextPhase()
        {
        }

        public void SpawnBackgrounds(int InitialX)
        {
            foreach (var prefab in BackgroundPrefabs)
            {
                var o = Instantiate(prefab);
                var pos = o.transform.position;
                // A nonzero InitialX is shifted 12 units left, so a phase spawned at an end x of
                // 60 starts its layers at 48; 0 places them at exactly 0.
                if (InitialX != 0)
                {
                    o.transform.position = new Vector3(InitialX - 12, pos.y, pos.z);
                }
                else
                {
                    o.transform.position = new Vector3(InitialX, pos.y, pos.z);
                }
                // Layers are parented beside the phase, not under it, so destroying the phase
                // object does not take them along; OnDestroy removes them explicitly.
                o.transform.parent = transform.parent;

                BackgroundInstances.Add(o);
            }
        }

        public void OnDestroy()
        {
            foreach (var bg in BackgroundInstances)
            {
                Destroy(bg);
            }
            // Every Enemy in the scene is removed with its GameObject, not only those this phase
            // spawned.
            Enemy[] objs = FindObjectsOfType<Enemy>();
            foreach (Enemy obj in objs)
            {
                Destroy(obj.gameObject);
            }
        }
    }

    public class PhaseManager : BrineRo.Singleton<PhaseManager>
    {
        public GameObject[] PhasePrefabs;

        public Phase CurrentPhase;
        
        public Phase NextPhase;
        public GameObject PlayerPrefab;
        public GameObject CurrentPlayer;

        public float PhaseEndPosition;

        /// <summary>
        /// Starts at 1 and wraps by modulo: with 3 prefabs, SpawnPhase uses indices 1, 2, 0, 1 and
        /// so on.
        /// </summary>
        private int NextPhaseIndex = 1;

        public int score;

        public void Initialize(Phase phase)
        {
            CurrentPhase = phase;

            // The smallest total width among the layer prefabs becomes the first PhaseEndPosition;
            // Update replaces it on every frame where a player exists.
            var MinimumLayerLength = float.MaxValue;

            foreach (var layer in CurrentPhase.BackgroundPrefabs)
            {
                var layerWidth = layer.GetComponent<Background>().GetTotalInstanceWidth();
                MinimumLayerLength = Mathf.Min(MinimumLayerLength, layerWidth);
            }

            phase.SpawnBackgrounds(0);

            PhaseEndPosition = MinimumLayerLength;

            foreach(var go in CurrentPhase.BackgroundInstances)
            {
                go.GetComponent<Background>().PlayerBody = CurrentPlayer.GetComponent<Rigidbody2D>();
            }
        }

        public void FinishCurrentPhase()
        {
            Debug.Log("PHASE IS FINISHED!");
            score++;
            BrineRo.Singleton<GameState>.Instance.score++;
            InitializeNextPhase();
        }

        public void SpawnPhase(int xPosition)
        {
            Debug.Log("Spawning new phase");

            NextPhase = Instantiate(PhasePrefabs[NextPhaseIndex++ % PhasePrefabs.Length]).GetComponent<Phase>();
            NextPhase.SpawnBackgrounds(xPosition);
        }

        /// <summary>
        /// Destroy player and start loading the next phase
        /// </summary>
        public void InitializeNextPhase()
        {
            // Y is saved because the replacement keeps its prefab's x but continues at the old
            // player's height.
            var PlayerY = CurrentPlayer.transform.position.y;
            CleanupCurrentPhase();
            
            var explosion = Resources.Load<GameObject>("Explosion");
            // Set on the copy, so the loaded prefab keeps its own position.
            explosion = Instantiate(explosion);
            // Destroy takes effect at the end of the frame, so the old player's position is still
            // readable here for the explosion.
            explosion.transform.position= new Vector3(CurrentPlayer.transform.position.x, CurrentPlayer.transform.position.y);
            MusicSystem.PlaySoundEffect(SoundEffects.SoundEffectDictionary["Explosion"]);

            PlayerPrefab = Resources.Load<GameObject>(NextPhase.playerPrefabpath);

            CurrentPlayer = Instantiate(PlayerPrefab);
            CurrentPlayer.transform.parent = transform.parent;
            CurrentPlayer.transform.position = new Vector3(CurrentPlayer.transform.position.x, PlayerY);

            Camera.main.GetComponent<FollowGameObject>().Target = CurrentPlayer;

            // Destroying the old phase runs its OnDestroy, which removes its background layers and
            // every Enemy in the scene.
            Destroy(CurrentPhase.gameObject);

            CurrentPhase = NextPhase;
            NextPhase = null;

            foreach (var go in CurrentPhase.BackgroundInstances)
            {
                go.GetComponent<Background>().PlayerBody = CurrentPlayer.GetComponent<Rigidbody2D>();
            }
        }

        public void CleanupCurrentPhase()
        {
            Destroy(CurrentPlayer);
        }

        public void Start()
        {
            if (CurrentPhase != null)
            {
                Initialize(CurrentPhase);
            }
        }

        public void Update()
        {
            if (CurrentPlayer != null)
            {
                var playerX = CurrentPlayer.transform.position.x;

                // Only the first background layer decides where the phase ends; the x of its last
                // copy becomes the end position each frame.
                var instances = CurrentPhase.BackgroundInstances.First().GetComponent<Background>().Instances;

                PhaseEndPosition = instances[instances.Count - 1].transform.position.x;

                // With the last copy at x 60, the switch fires once the player reaches 55;
                // InitializeNextPhase clears NextPhase again within the same call.
                if (playerX >= PhaseEndPosition - 5 && NextPhase == null)
                {
                    SpawnPhase((int)PhaseEndPosition);
                    FinishCurrentPhase();
                }
            }
        }
    }
}
