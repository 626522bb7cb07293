/*
 * Invokes windowResizeEvent whenever this element's rect dimensions change. The static instance
 * holds the last WindowChange to run Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WindowChange : UIBehaviour
{
	
	public OnWindowResize windowResizeEvent;
	
	public static WindowChange instance = null;
	
	void Awake() 
	{
		instance = this;
	}

	protected override void OnRectTransformDimensionsChange()
	{
		base.OnRectTransformDimensionsChange();
		if(windowResizeEvent != null)
		{
			windowResizeEvent.Invoke();
		}
	}
	
}
