using UnityEngine;

public class DeleteAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Removes the object once its Animation clip has had time to play once.
		Destroy(this.gameObject,GetComponent<Animation>().clip.length);
	}
}
