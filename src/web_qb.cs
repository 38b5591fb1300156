using System;
using UnityEngine;
using Random=UnityEngine.Random;

[Serializable]
public class web_qb : MonoBehaviour
{
	#pragma warning disable 219
	#pragma warning disable 414
	//Use OnMouseDown not OnMouseUp, take care with Start not "waiting" until sound is finished.
	
	public virtual void Start()
	{
	}
	
	//Use this for something that needs to be done when a finger (or a mouseclick) happens.
	public virtual void Update()
	{
	    	int j = 0;
	    	Touch[] tc = Input.touches;
	    	while (j < tc.Length)
	    	{
	    		Touch t = tc[j];	    		
	    		// Only the first frame of each touch counts, so a held finger opens the page once.
	    		if (t.phase == TouchPhase.Began)
	    		{
	    			RaycastHit hit = default(RaycastHit);
	    			// Only the nearest collider hit counts, so another object in front blocks this
	    			// one.
	    			if (Physics.Raycast(Camera.main.ScreenPointToRay(t.position), out hit) && hit.collider == this.collider)
	    			{
	    			    // Called directly for touches; on a mouse click Unity calls it as well.
	    			    OnMouseDown();
	    			}
	    		}
	    		j += 1;
	    	}
	}
	
	public virtual void OnMouseDown()
	{
	    if (animation)
	    {
	        animation.Play();
	    }
	    if (audio)
	    {
	        audio.Play();
	    }    
	    // Runs right after Play starts, without waiting for the animation or sound to finish.
	    Application.OpenURL("http://www.studio.example/volt/index.html");
	}
	
	public virtual void Main(){}
}
