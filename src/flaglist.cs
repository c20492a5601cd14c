using UnityEngine;

/// <summary>
/// This holds flag sprites set in the Inspector and has no behaviour.
/// </summary>
public class flaglist : MonoBehaviour {

public Sprite[] flags;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
