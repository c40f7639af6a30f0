using UnityEngine;

/// <summary>
/// Holds no behaviour; it works only as a marker component.
/// </summary>
public class Throwable : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
