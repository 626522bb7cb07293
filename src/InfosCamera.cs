/*
 * Ties a clickable UI entry to one recorded camera point (tr). A click selects that point's index
 * in the CameraAnimator, fills the animator's duration and wait fields, and moves the main camera
 * to the stored pose.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InfosCamera : MonoBehaviour, IPointerClickHandler
{
	public TransfoCam tr;
	public CameraAnimator camAnimator;
	public RawImage image;

	public void Awake()
	{
		// When no animator is assigned, the lookup needs an object named exactly "Main Camera" in
		// the scene.
		if (camAnimator == null)
		{
			camAnimator = GameObject.Find("Main Camera").GetComponent<CameraAnimator>();
		}
	}

	public void afficherInfos()
	{
		camAnimator.inputDuree.text = tr.TempsTransition.ToString();
		camAnimator.inputAttente.text = tr.TempsAttente.ToString();

		Camera.main.transform.position = tr.position;
		Camera.main.transform.rotation = tr.rotation;
	}

	public void supprimer()
	{
		camAnimator.RetirerPoints(tr.indice);
	}

	public void OnPointerClick(PointerEventData data)
	{
		camAnimator.indiceSelected = tr.indice;
		camAnimator.activerSelection(camAnimator.indiceSelected);
		afficherInfos();
	}
}
