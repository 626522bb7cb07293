/*
 * Sets MouseOrbit.lockWheel while this UI element is selected and clears it on deselect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class blockCam : MonoBehaviour, ISelectHandler, IDeselectHandler {


	public void OnSelect(BaseEventData data)
	{
		MouseOrbit.lockWheel=true;
	}
	
	public void OnDeselect(BaseEventData eventData)
	{
		MouseOrbit.lockWheel=false;
	}
}
