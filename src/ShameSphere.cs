/*
 * Every frame it spins, disables its physics, and sits just above and behind the current leader.
 */
using UnityEngine;

public class ShameSphere : MonoBehaviour {
    void Update () {
		transform.Rotate(new Vector3(0, 10, 0));
        rigidbody.isKinematic = true;
        rigidbody.detectCollisions = false;
        transform.parent = BrawlController.instance.GetLeader().transform;
        transform.localPosition = new Vector3(0, 1, -0.1f);
    }
	
}
