using UnityEngine;
using System.Collections;

public class BulletGate : MonoBehaviour {
		public GameObject bullet;
		public float timeBetween;
		public float timeToShot = 2;

		/// <summary>
		/// A timeBetween of zero or less fires at once; otherwise firing waits timeBetween seconds.
		/// </summary>
		public void Shot(){
			if(timeBetween <= 0){
				Shoter();
			}else{
				Invoke("Shoter", timeBetween);
			}
		}

		public void OnDrawGizmos(){
				Gizmos.matrix = transform.localToWorldMatrix;
				Gizmos.color = Color.green;
				Gizmos.DrawWireCube (Vector3.zero, Vector3.one * 0.5f);
				Gizmos.DrawRay (Vector3.right * 0.25f, Vector3.right * 0.35f);
		}

		public void Start () {
		// First shot 2 s after start. Later shots are triggered by the gate's destroyed bullet.
		Invoke("Shot", 2f);
	}
	
	/// <summary>
	/// Called by BulletGateAnim when a child animation ends, so each animated child queues a
	/// further bullet. That bullet does not know the gate, so it does not make it shoot again.
	/// </summary>
	public void Throw(){
		StartCoroutine(ThrowBullet(null));
	}

	/// <summary>
	/// Starts the child launch animations, then spawns a bullet after timeToShot seconds.
	/// </summary>
	void Shoter(){
		foreach(Transform t in transform){
			if(t.animation != null){
				t.animation.Play();
			}
		}

		StartCoroutine(ThrowBullet(gameObject));
	}

	IEnumerator ThrowBullet(GameObject gate){
		yield return new WaitForSeconds(timeToShot);
		var g = Instantiate(bullet, transform.position, transform.rotation) as GameObject;
		var gBullet = g.GetComponent<Bullet>();
		// The bullet prefab must carry a Bullet component. Setting throwGate is what lets the
		// bullet re-arm this gate: only the shot's own bullet does, so each shot re-arms it once.
		gBullet.enabled = true;
		gBullet.throwGate = gate;
	}
}
