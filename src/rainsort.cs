using UnityEngine;

/// <summary>
/// Keeps the attached weather particles drawn above other sprites.
/// </summary>
public class rainsort : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// A very high sorting order so nothing on the same layer covers it.
		GetComponent<ParticleSystem>().GetComponent<Renderer> ().sortingOrder = 999999;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
