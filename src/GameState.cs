using UnityEngine;

/// <summary>
/// Run-wide score, raised once per finished phase by PhaseManager.
/// </summary>
public class GameState : BrineRo.Singleton<GameState>
{
    public int score;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
