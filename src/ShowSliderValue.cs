/*
 * Shows the value times 100, rounded, as a percentage: 0.456 becomes 46%.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class ShowSliderValue : MonoBehaviour 
{
	public  void UpdateLabel(float value)
	{
		Text myText  = GetComponent<Text>();
		if(myText != null)
		{
			myText.text = Mathf.RoundToInt (value*100)+"%";
		}
	}
}
