using UnityEngine;

/// <summary>
/// Component with an empty Start; attaching it changes no behaviour.
/// </summary>
public class PushNotificator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
