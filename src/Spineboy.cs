/*
 * Drives a Spine skeleton: on start it logs animation events and track endings, and queues a jump
 * after two seconds followed by a looping run; each mouse click replaces track 0 with a jump,
 * again followed by run.
 */
using UnityEngine;
using Spine;

public class Spineboy : MonoBehaviour {
	private SkeletonAnimation skeletonAnimation;

    public void Start () {
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.Event += Event;
		skeletonAnimation.state.End += delegate (Spine.AnimationState state, int trackIndex) {
			Debug.Log("start: " + state.GetCurrent(trackIndex));
		};
		skeletonAnimation.state.AddAnimation(0, "jump", false, 2);
		skeletonAnimation.state.AddAnimation(0, "run", true, 0);
	}

	public void Event (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		Debug.Log(trackIndex + " " + state.GetCurrent(trackIndex) + ": event " + e + ", " + e.Int);
	}

	public void OnMouseDown () {
		skeletonAnimation.state.SetAnimation(0, "jump", false);
		skeletonAnimation.state.AddAnimation(0, "run", true, 0);
	}
}
