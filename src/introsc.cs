using UnityEngine;

/// <summary>
/// This class has no behaviour, since Start and Update are empty.
/// </summary>
public class introsc : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
