/*
 * Shows a bar whose elements light in proportion to val from 0 to 1, and deactivates the rest.
 */
using UnityEngine;

public class VolumeView : MonoBehaviour
{
	
	public GameObject[] viewElements;
    public void SetViews(float val)
	{
		float step = 1f/viewElements.Length;
		
		float stepView = 0;
		
		int i = 0;
		
		// With 4 elements and val 0.6, the step is 0.25 and checks at 0, 0.25 and 0.5 pass, so 3
		// are shown; val 0 shows none.
		while(stepView < val && i < viewElements.Length)
		{
			viewElements[i].SetActive(true);
			
			stepView += step;
			
			i++;
		}
		
		for( ; i<viewElements.Length; i++) viewElements[i].SetActive(false);
		
	}
}
