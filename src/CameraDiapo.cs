/*
 * Captures a strip of 128×128 views by rotating the camera around the world origin on the vertical
 * axis, one view per second. Each view is rendered into the next 128-pixel slot of a 1920×128
 * texture. tournerAutour resets the slot index and starts the coroutine, and capturerDiapo2 writes
 * the strip as a PNG once indice reaches 15.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraDiapo : MonoBehaviour {
    
	void Start () {
	
	}

    public int nbImages = 16;

    Texture2D screenShotForCapture;
    
    public int indice;

    public Camera cam;
    [ContextMenu("tournerAutour&Capture")]
    public void tournerAutour()
    {
        indice = 0;
        // A new strip texture is made on each run; it is 1920 wide, room for 15 slots of 128.
        screenShotForCapture = new Texture2D(1920, 128, TextureFormat.ARGB32, false);
        StartCoroutine("waitForCapture");
    }
    
    IEnumerator waitForCapture()
    {
        float angle = 00.0f;
        // With nbImages at 16 the loop runs 15 times. The first pass rotates by 0, so the starting
        // view is captured, and each later pass adds 24 degrees.
        for (int i = 0; i < nbImages  - 1; i++)
        {
            cam.transform.RotateAround(Vector3.zero, Vector3.up, angle);
            capturerDiapo2();
            angle = 24;
            Debug.Log(" capturation de  l'angle : "+angle);
            yield return new WaitForSeconds(1);
        }
        yield return null;
    }


    public void capturerDiapo2()
    {
        

        int resWidth = 128;
        int resHeight = 128;

        RenderTexture diapoRender = new RenderTexture(resWidth, resHeight, 24);
        cam.targetTexture = diapoRender;
        cam.Render();
        RenderTexture.active = diapoRender;
        
        // Copies the bottom-left 128×128 of the active render texture into the strip at x =
        // indice*128, so slot 3 lands at x=384.
        screenShotForCapture.ReadPixels(new Rect(0, 0, resWidth, resHeight), indice * 128, 0);
        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(diapoRender);

        indice++;

        // The file is written only when exactly 15 captures have been taken since the last reset.
        if(indice == 15)
        {

            byte[] bytes = screenShotForCapture.EncodeToPNG();
            string filename = string.Empty;
            // On macOS players an extra "/.." is inserted, so the path climbs one more folder
            // above the data folder.
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                filename = "/..";
            }
            filename = Application.dataPath + filename + "/../Media/Screenshots3D/screen.png";
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
        }
    }
}
