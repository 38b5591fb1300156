using System;
using UnityEngine;
using Random=UnityEngine.Random;

[Serializable]
public class LogosOut : MonoBehaviour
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
		// Loads scene index 1 of the build settings list; the intro handler loads index 2, so the
		// order matters.
		Application.LoadLevel(1);
	}
	/// <summary>
	/// Left empty; Unity does not call Main on a MonoBehaviour by itself.
	/// </summary>
	public virtual void Main(){}
}
