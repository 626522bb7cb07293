/*
 * Spins the object around its local Z axis for as long as the coroutine runs. At 0.1 rotations per
 * second, it adds 36 degrees each second.
 */
using UnityEngine;
using System.Collections;

public class SpinZ : MonoBehaviour {

	public float rotationsPerSecond = 0.1f;
 

	public void Start()
	{
		StartCoroutine("tourne");
	}

	public IEnumerator tourne()
	{
		while (true)
		{
			Vector3 euler = transform.localEulerAngles;
			euler.z += rotationsPerSecond * 360 * Time.deltaTime;
			transform.localEulerAngles = euler;
			yield return null;
		}
	}
}
