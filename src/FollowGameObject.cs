/*
 * Keeps this object, such as the main camera, 5 units to the right of Target along x, leaving y
 * and z unchanged.
 */
using UnityEngine;

public class FollowGameObject : MonoBehaviour
{
    [HideInInspector]
    public GameObject Target;

    // Update is called once per frame
    void Update()
    {
        if(Target != null)
        {
            var TargetLocation = Target.transform.position;
            transform.position = new Vector3(TargetLocation.x + 5, transform.position.y, transform.position.z);
        }
    }
}
