using System;
using UnityEngine;
using Random=UnityEngine.Random;

[Serializable]
public class IntroOut : MonoBehaviour
{
	#pragma warning disable 414
	public virtual void Start()
	{
		//To prevent screensaver or lock screen possibilities. (could also increase energy usage.)
		//To put off trying it, comment out next line with double forwardslash and save.
		Screen.sleepTimeout = -1;
		//See also http://unity3d.com/support/documentation/ScriptReference/Screen-sleepTimeout.html
	}
	
	public virtual void Update()
	{
	
	}
	
	public virtual void msgMenuGo()
	{
		// Loads scene index 2 of the build settings list, so reordering scenes there changes where
		// this goes.
		Application.LoadLevel(2);
	}
	/// <summary>
	/// Left empty; Unity does not call Main on a MonoBehaviour by itself.
	/// </summary>
	public virtual void Main(){}
}
