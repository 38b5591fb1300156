/*
 * Passes AnimationStop on to the parent object as a Throw message.
 */
using UnityEngine;

public class BulletGateAnim : MonoBehaviour {
	public void AnimationStop(){
		if(transform.parent != null)
			transform.parent.SendMessage ("Throw");
	}
}
