/*
 * Two seconds after start, Unity runs this Start as a coroutine that enables the ButtonLevelZone
 * and shows the "active" child in place of "unactive".
 */
using UnityEngine;
using System.Collections;

public class UnlockTutorial : MonoBehaviour
{
	public IEnumerator Start()
	{
		yield return new WaitForSeconds(2);
		ButtonLevelZone blz = GetComponent<ButtonLevelZone>();
		blz.enabled = true;
		transform.FindChild("active").gameObject.SetActive(true);
		transform.FindChild("unactive").gameObject.SetActive(false);
	}
}
