using System;
using UnityEngine;
using Random=UnityEngine.Random;

[Serializable]
public class custom_cursor : MonoBehaviour
{
	#pragma warning disable 219
	#pragma warning disable 414
	/// <summary>
	/// If no texture is assigned, nothing is drawn while the system cursor stays hidden.
	/// </summary>
	public Texture2D yourCursor;
	/// <summary>
	/// Size in GUI pixels; odd sizes lose half a pixel when centering, since the halving uses
	/// integer division.
	/// </summary>
	public int cursorSizeX = 16;
	public int cursorSizeY = 16;
	
	//If something goes wrong and this cursor only shows when clicking, go to Edit->Project Settings->Player and reduce the number of Touches to 1.
	
	public custom_cursor() {
		// Repeats the field defaults for new instances; values saved in the inspector still
		// override these.
		cursorSizeX = 16;
		cursorSizeY = 16;
	}
	
	public virtual void Start()
	{
	    // Hides the system pointer so only the drawn texture shows; it is never turned back on
	    // here.
	    Screen.showCursor = false;
	}
	
	//Unity says to use the OnGUI() function to deal with Graphical User Interface
	//(GUI) events and draw the GUI, OnGUI() is used because the below functions
	//use the new runtime GUI system. separate "logic" from "draw calls" when using GUI
	//The GUI class makes it possible to display text/image overlays on the screen e.g.
	// score, health indicator, etc.  http://unity3d.com/support/documentation/ScriptReference/GUI.html
	//Drawing GUI objects can be done with the following:
	//    http://unity3d.com/support/documentation/ScriptReference/GUI.Window.html
	//    http://unity3d.com/support/documentation/ScriptReference/GUI.AutoGUI.html
	//    http://unity3d.com/support/documentation/ScriptReference/GUI.Button.html
	//    http://unity3d.com/support/documentation/ScriptReference/GUI.Box.html
	//    http://unity3d.com/support/documentation/ScriptReference/GUI.DrawTexture.html
	//Texture2D Documentation:
	//    http://unity3d.com/support/documentation/ScriptReference/Texture2D.html
	//Event Documentation:
	//    http://unity3d.com/support/documentation/ScriptReference/Event.html
	//EventType Documentation:
	//    http://unity3d.com/support/documentation/ScriptReference/EventType.html
	public virtual void OnGUI()
	{
	    //In this case we are drawing our texture to the screen, centered on the mouse position.
	    GUI.DrawTexture(new Rect(Event.current.mousePosition.x - cursorSizeX / 2,Event.current.mousePosition.y - cursorSizeY / 2, cursorSizeX, cursorSizeY), yourCursor);
	}
	
	/// <summary>
	/// Left empty; Unity does not call Main on a MonoBehaviour by itself.
	/// </summary>
	public virtual void Main(){}
}
