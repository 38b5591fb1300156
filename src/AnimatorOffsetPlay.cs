/*
 * Plays the animation once offsetTime seconds have passed, unless it already plays automatically.
 */
using UnityEngine;

public class AnimatorOffsetPlay : MonoBehaviour {
	public float offsetTime = 2f;

	public void Start(){
		if (animation && animation.playAutomatically) {
			enabled = false;
		}
	}

	public void Update () {
		offsetTime -= Time.deltaTime;
		if(offsetTime <= 0){
			enabled = false;
			if(animation){
				animation.Play();
			}
		}	
	}
}
