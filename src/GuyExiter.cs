/*
 * Animates the character leaving a level once it is enabled. Each physics step it pulls its
 * rigidbody toward the finish_level object, shrinks to 97% and spins, and drops sparks about every
 * 0.06 s. Half a second after starting it tells the clear-tagged object to Show.
 */
using UnityEngine;

public class GuyExiter : MonoBehaviour
{
	
	public GameObject sparks;
	
	private Vector3 finishLevelPos;
	
	private Rigidbody rme;
	private Transform tme;
	
	private float time;
	
	void Start ()
	{
		Invoke("ShowFadeOut", 0.5f);
		finishLevelPos = GameObject.FindWithTag(Tags.finish_level).transform.position;
		rme = rigidbody;
		tme = transform;
		time = 0;
	}

	void FixedUpdate()
	{
		rme.AddForce(finishLevelPos - tme.position, ForceMode.VelocityChange);
		tme.localScale = tme.localScale * 0.97f;
		tme.Rotate(Vector3.back * 5);
		
		// From a scale of 1, 0.97^n falls below 0.05 after 99 steps, and the object then destroys
		// itself.
		if(tme.localScale.x < 0.05f)
		{
			enabled = false;
			Destroy(gameObject);
			return;
		}
		
		time += Time.deltaTime;
		
		if(time > 0.06f)
		{
			time = 0;
			
			GameObject go = Instantiate(sparks, tme.position, Quaternion.identity) as GameObject;
			go.SetActive(true);
			Destroy(go, 1);
		}
	}
	
	void ShowFadeOut()
	{
		GameObject.FindWithTag(Tags.clear).SendMessage("Show");
	}
}
