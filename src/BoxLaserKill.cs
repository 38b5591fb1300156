/*
 * Destroys the object, with an optional explosion, after enough takeAllEnery calls.
 */
using UnityEngine;

public class BoxLaserKill : MonoBehaviour {
	public GameObject explodeObject;
	public float timeToKill = 2f;
	float m_currentKillTime;

	public void Start () {
		BeginningKillTime();
	}

	public void takeAllEnery(){
		// Each call subtracts one frame's time and defers the timer reset by a second, so only a
		// pause of over one second restarts the count.
		CancelInvoke ("BeginningKillTime");
		if((m_currentKillTime -= Time.deltaTime) <= 0){
			if(explodeObject != null){
				var g = Instantiate(explodeObject, transform.position, transform.rotation) as GameObject;
				g.SetActive(true);
				Destroy(g, 7f);
			}
			Destroy(gameObject);
		}else{
			Invoke("BeginningKillTime", 1f);
		}
	}

	private void BeginningKillTime(){
		m_currentKillTime = timeToKill;
	}
}
