using BrineRo;
using UnityEngine;

public class Initializer : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // Reads both singletons during Awake, before any Start method runs.
        GameState state = Singleton<GameState>.Instance;
        JalleLor.PhaseManager phaseManager = Singleton<JalleLor.PhaseManager>.Instance;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
