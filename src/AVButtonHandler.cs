/*
 * Base for components that are told of button presses by name: subclasses must implement MouseUp,
 * and MouseDown does nothing by default.
 */
using UnityEngine;

public abstract class AVButtonHandler : MonoBehaviour {

	public virtual void MouseDown( string buttonName )
	{
		
	}
	public abstract void MouseUp( string buttonName );
}
