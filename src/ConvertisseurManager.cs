/*
 * Converts lengths between metres and feet according to a static display unit, which Awake resets
 * to metric. Convert turns input given in the display unit into metres, while DeConvert and Get
 * turn metres into the display unit, with Get returning formatted text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConvertisseurManager : MonoBehaviour
{
	#region ClassesExternes

	public enum TypeUnitee
	{
		_Metrique=0,
		_Pieds=1
	}

#endregion
	public static ConvertisseurManager.TypeUnitee unitee;


	public void Awake()
	{
			unitee=ConvertisseurManager.TypeUnitee._Metrique;
	}
	public static float ToPieds(float val)
	{
		return val/0.3048f;
	}

	public static float ToMetre(float val)
	{
		return val*0.3048f;
	}

	/// <summary>
	/// In feet mode, 1 m gives 1/0.3048 ≈ 3.2808 and formats as "3.28". Any precision other than 1
	/// gives two decimals.
	/// </summary>
	public static string Get(float val,int precision=2)
	{
		if(unitee==ConvertisseurManager.TypeUnitee._Pieds)
		{
			if(precision==1)
				return ToPieds(val).ToString("0.0");
			else
			return ToPieds(val).ToString("0.00");
		}
		else
		{
			if(precision==1)
				return val.ToString("0.0");
			else
			return val.ToString("0.00");
		}

	}

	public static Vector3 Convert(Vector3 v)
	{
		if(unitee==ConvertisseurManager.TypeUnitee._Pieds)
		{
			return new Vector3(ToMetre(v.x),ToMetre(v.y),ToMetre(v.z));
		}
		else
		{
			return v;
		}
	}

	public static float Convert(float v)
	{
		if(unitee==ConvertisseurManager.TypeUnitee._Pieds)
		{
			return ToMetre(v);
		}
		else
		{
			return v;
		}
	}

	public static float DeConvert(float v)
	{
		if(unitee==ConvertisseurManager.TypeUnitee._Pieds)
		{
			return ToPieds(v);
		}
		else
		{
			return v;
		}
	}

	
}
