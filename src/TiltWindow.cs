/*
 * Tilts the object toward the mouse. The cursor's offset from the screen centre is scaled to the
 * range -1 to 1 and multiplied by range in degrees. The result is applied on top of the starting
 * rotation.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour {

	Transform mTrans;
	Quaternion mStart;
	public Vector2 range = new Vector2(5f, 3f);
	Vector2 mRot = Vector2.zero;
	
	// Use this for initialization
	void Start () {
	
		mTrans = transform;
		mStart = mTrans.localRotation;
	}
	
	void Update ()
	{
		Vector3 pos = Input.mousePosition;
		
		float halfWidth	= Screen.width	* 0.5f;
		float halfHeight= Screen.height	* 0.5f;
		
		float x = Mathf.Clamp((pos.x - halfWidth)  / halfWidth,  -1f, 1f);
		float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight, -1f, 1f);
		// Lerping by 5 times deltaTime eases the tilt toward its target instead of snapping to it.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);
		
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
	}
}
