/*
 * Empty marker component that identifies the child mute icon object.
 */
using UnityEngine;

public class Mute : MonoBehaviour {

    void Start()
    {
	
    }

	void Update()
    {
	
    }
}
