/*
 * Sets track 1 to "empty", then queues "gungrab" there after a two-second delay.
 */
using UnityEngine;

public class Raptor : MonoBehaviour {

	public Raptor(){
	}

    public void Start () {
        var anim = GetComponent<SkeletonAnimation>();
        anim.state.SetAnimation(1, "empty", false);
        anim.state.AddAnimation(1, "gungrab", false, 2);
    }
}
