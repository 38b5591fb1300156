/*
 * Scatters the pieces after the character is destroyed, as set up by GuyHits. After 0.25 s it
 * creates explodeParts, detaches each child, makes it non-kinematic and blasts it from
 * positionOfExplodeParts. After 2 s it records the current level as nextLevelName and asks the
 * fade object to FadeOut. GuyHits destroys this object after 3 s, so both Invoke calls run first.
 */
using UnityEngine;

public class GuyParts : MonoBehaviour
{
	public Vector3 positionOfExplodeParts;
	public GameObject explodeParts;
	
	public void Start()
	{
		Invoke("ShowFadeOut", 2);
		Invoke("ExplodeParts", 0.25f);
	}
	
	private void ExplodeParts()
	{	
		
		GameObject go = Instantiate(explodeParts, transform.position, transform.rotation) as GameObject;
		go.SetActive(true);
		
		Transform t = go.transform;
		
		// Setting parent to null removes the child from t, so child 0 is always the next one until
		// none are left.
		while(t.GetChildCount() > 0)
		{
			Transform child = t.GetChild(0);
			Rigidbody r = child.rigidbody;
			
			r.isKinematic = false;
			// The force ranges from 1800 to 2400 with a radius of 1.5.
			r.AddExplosionForce(2000 * Random.Range(0.9f,1.2f), positionOfExplodeParts, 1.5f);

			child.parent = null;
		}	
	}
	
	void ShowFadeOut()
	{
		ShowFadeOutGame();
	}
	
	public static void ShowFadeOutGame() {
		GameObject.FindWithTag(Tags.guy_config).GetComponent<GuyConfigGUI>().nextLevelName = Application.loadedLevelName;
		GameObject.FindWithTag(Tags.fade).SendMessage("FadeOut");
	}
}
