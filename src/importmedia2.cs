/*
 * Loads a fixed .ogg file from the Media folder beside the data folder into a MovieTexture. When
 * loading finishes, the coroutine plays it on a loop as mat's main texture.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Importmedia2 : MonoBehaviour {

	public MovieTexture movieTexture;
	public Material mat;
	
	void Start() {
		StartCoroutine(StartStream("file://" + Application.dataPath + "/../Media/Textures/videos/hello.ogg"));
	}
	
	protected IEnumerator StartStream(string url) {
        Debug.Log(" url : "+url);
        WWW videoStreamer = new WWW(url);

		while (!videoStreamer.isDone) {
			yield return 0;
		}

        // An error is only logged; the code below still reads the movie and starts it.
        if (videoStreamer.error != null) {
            Debug.Log(" j'ai une errrrrrrreur" + videoStreamer.error);
        }

        movieTexture = videoStreamer.movie;
        movieTexture.Play();
        movieTexture.loop = true;
        mat.mainTexture =movieTexture;
    }
}
