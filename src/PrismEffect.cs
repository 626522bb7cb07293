/*
 * Animates the float named _Focus on this graphic's material every frame, and puts back the value
 * read on enable when the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrismEffect : MonoBehaviour {

	UnityEngine.UI.Graphic mWidget;
	private float mDefault;
	
	[Range(-10, 10)]
	public  float rate = 1f;
	
	void OnEnable ()
	{
		mWidget = GetComponent<Graphic>();
		
		if (mWidget) 
		{
			mDefault = mWidget.material.GetFloat("_Focus");
		}
	}
	
	void OnDisable ()
	{
		if (mWidget) 
		{
			mWidget.material.SetFloat("_Focus", mDefault);
		}
	}
	
	void Update ()
	{
		// rate sets the speed of the sine wave, and its output swings between -100 and 100.
		float focus = Mathf.Sin(Time.time * rate) * 100.0f;
		
		if (mWidget) 
		{
			mWidget.material.SetFloat("_Focus", focus); 
		}
	}
}
