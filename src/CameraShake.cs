/*
 * Shake waits 0.25 s and then enables this component for maxTimeActive seconds. It also sets
 * pauseMove so that camera_perspective_view stops moving the camera, while LateUpdate adds a sine
 * wobble of up to 0.15 per axis.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
		public static readonly float OFFSET_TIME_SHAKE = 0.25f;
		public float maxTimeActive = 0.3f;

		public camera_perspective_view cpv;
		float timeActive;

		Transform mainCamera;

		float xDegres;
		float yDegres;

		public void Awake(){
		enabled = false;
		timeActive = 0;
		mainCamera = GameObject.FindWithTag("MainCamera").transform;
		}

	public void Start () {
				
	}

	public void LateUpdate () {
				// At zero time scale both the wobble and its timer freeze.
				if (Time.timeScale == 0) {
						return;
				}

				timeActive -= Time.deltaTime;
				if (timeActive <= 0) {
			enabled = false;
		}

		// The x and y phases advance at 2500 and 4000 degrees per second, so the two axes wobble
		// at different rates.
		xDegres += 2500 * Time.deltaTime;
		yDegres += 4000 * Time.deltaTime;

		var pos = mainCamera.position;
		pos += new Vector3 (Mathf.Sin (Mathf.Deg2Rad * xDegres),
						  Mathf.Sin (Mathf.Deg2Rad * yDegres)
					) * 0.15f;

		mainCamera.position = pos;
	}

	void StartShake(){
		enabled = true;
		timeActive = maxTimeActive;
		if(cpv != null)
			cpv.Props.pauseMove = true;
	}

	public void Shake(){
		Invoke("StartShake", OFFSET_TIME_SHAKE);
	}
}
