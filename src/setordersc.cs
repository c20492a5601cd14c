using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places its own object at a fixed sibling position when the scene starts.
/// </summary>
public class setordersc : MonoBehaviour {
	void Start () {
		// Index 4 sets draw order among siblings, since later siblings render on top. The parent
		// needs at least five children for this to be the exact slot.
		transform.SetSiblingIndex(4);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
