/*
 * Drives the camera each frame from the mouse, the wheel and the keyboard. Holding the right
 * button orbits around target, and so does a left press with Left Control on macOS players. The
 * wheel or the +/- keys zoom, and the arrow keys pan, faster while Shift is held. In orthographic
 * mode, zoom changes the size of both the main camera and cameraForFilaire within
 * zoomMin..zoomMax. In perspective mode it moves the camera along its own forward axis. After
 * orbiting or auto-rotating, the code calls managerOutils.VerifierSiVisible(false).
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Infinite Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbit : MonoBehaviour {
    public Transform target;
    public float distance;
    public float xSpeed = 12.0f;
    public float ySpeed = 12.0f;
    public Vector3 position;
    public float scrollSpeed = 10.0f;
    public float moveSpeed = 5.0f;
    public float zoomMin = 1f;
    public float zoomMax = 20f;
	private float x = 0.0f;
	private float y = 0.0f;
	public bool isActivated;
	public static bool lockWheel = false;
	public GameObject gizmo;
    public bool bAutoRotate;
    public float angleY = 0f;
    public SceneManager sceneManager;
    public Camera cameraForFilaire;
    public outilManager managerOutils;
    public UnityEngine.EventSystems.EventSystem systemeEvent;

    /// <summary>
    /// Current pan speed. It is moveSpeed normally and four times that while Shift is held, and it
    /// returns to moveSpeed on Shift release and in Start.
    /// </summary>
    private float mVitesse = 0f; 

    // Use this for initialization
    void Start()
    {
        mVitesse = moveSpeed;
    }

    void Update()
    {
        if (bAutoRotate)
        {
            // angleY is overwritten each frame rather than accumulated, so the camera turns 10
            // degrees per second around the world origin's vertical axis, whatever target is.
            angleY = 10f * Time.deltaTime;
            transform.RotateAround(Vector3.zero, Vector3.up, angleY);
            managerOutils.VerifierSiVisible(false);
        }
    }

    void LateUpdate()
    {
        // isActivated is set on a press and cleared on a release, so orbiting continues across
        // frames while the button stays down. On macOS, any left release ends it, even without
        // Ctrl.
        if (Application.platform == RuntimePlatform.OSXPlayer && Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftControl))
        {
            isActivated = true;
        }
        if (Input.GetMouseButtonDown(1))
        {
            isActivated = true;
        }
        if (Application.platform == RuntimePlatform.OSXPlayer && Input.GetMouseButtonUp(0) )
        {
            isActivated = false;
        }
        if (Input.GetMouseButtonUp(1))
        {
            isActivated = false;
        }

        if (target && isActivated)
        {
            // x and y hold only this frame's scaled mouse delta and are reset to zero below, so
            // each frame rotates by the delta, not by a running total.
            x += Input.GetAxis("Mouse X") * xSpeed;
            y -= Input.GetAxis("Mouse Y") * ySpeed;
            transform.RotateAround(target.position, transform.up, x);
            transform.RotateAround(target.position, transform.right, y);
            // Zeroing the local Z angle removes the roll that the two successive axis rotations
            // can introduce.
            Vector3 angle = transform.localEulerAngles;
            angle.z = 0;
            transform.localEulerAngles = angle;
            // The gizmo's local rotation is the inverse of the camera's rotation, so it cancels
            // the camera's orientation.
            gizmo.transform.localRotation = Quaternion.Inverse(transform.rotation);
            managerOutils.VerifierSiVisible(false);
            x = 0;
            y = 0;
        }

        //Mouvements avant ,arriere avec la molette ou les deux doigts sur le pad Ou touche + et -
        if (Input.GetAxis("Mouse ScrollWheel") != 0 && !lockWheel && !ModeManager.isWindow) //forward
        {
            if (Camera.main.orthographic)
            {
                // Positive wheel input shrinks the orthographic size, which zooms in. For example,
                // axis 0.1 with scrollSpeed 10 gives val -0.25.
                float val = -Input.GetAxis("Mouse ScrollWheel") * scrollSpeed * 0.25f;
                Camera.main.orthographicSize = ZoomLimit(Camera.main.orthographicSize + val, zoomMin, zoomMax);
                cameraForFilaire.orthographicSize = ZoomLimit(cameraForFilaire.orthographicSize + val, zoomMin, zoomMax);
            }
            else
            {
                transform.Translate(0, 0, Input.GetAxis("Mouse ScrollWheel") * scrollSpeed, Space.Self);
            }
        }

		// lockWheel also blocks arrow-key panning, not only the wheel.
		if(!lockWheel){
	        if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
	        {
	            mVitesse = moveSpeed*4f;
	        }

	        if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
	        {
	            mVitesse = moveSpeed;
	        }

	        if(Input.GetKey (KeyCode.UpArrow))
	        {
	            transform.position += transform.up * mVitesse* Time.deltaTime;
	        }

	        if(Input.GetKey (KeyCode.DownArrow))
	        {
	            transform.position -= transform.up * mVitesse * Time.deltaTime;
	        }

	        if(Input.GetKey (KeyCode.RightArrow))
	        {
	            transform.position += transform.right * mVitesse * Time.deltaTime;
	        }

	        if(Input.GetKey (KeyCode.LeftArrow))
	        {
	            transform.position -= transform.right * mVitesse * Time.deltaTime;
	        }
		}

        
        // Keyboard zoom acts only when sceneManager allows it and no InputField is focused, so
        // typing - or + into a field does not move the camera.
        if (sceneManager.clavierActif)
        {
            if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Minus))
            {
                if (!inputActif())
                {
                    zoomer(-0.1f);

                }

            }
            if (Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.Plus))
            {
                if (!inputActif())
                {
                    zoomer(0.1f);
                }
            }
        }
    }


    /// <summary>
    /// Returns true only when the EventSystem's selected object carries an InputField component.
    /// </summary>
    public bool inputActif()
    {
        GameObject obj = systemeEvent.currentSelectedGameObject;
        if (obj == null)
        {
            return false;
        }
       
        var ipf = obj.GetComponent<InputField>();


        if (ipf != null)
        {
            return true;
        }
        return false;
    }

    

    /// <summary>
    /// A positive val zooms in: it lowers both orthographic sizes by val within the limits, or
    /// moves forward by val units. Called with 0.1 from LateUpdate, it applies 0.1 per frame while
    /// the key is held.
    /// </summary>
    public void zoomer(float val)
    {
        if (Camera.main.orthographic)
        {
            Camera.main.orthographicSize = ZoomLimit(Camera.main.orthographicSize - val, zoomMin, zoomMax);
            cameraForFilaire.orthographicSize = ZoomLimit(cameraForFilaire.orthographicSize - val, zoomMin, zoomMax);

        }
        else
        {
            transform.Translate(0, 0, val, Space.Self);
        }
    }

    /// <summary>
    /// These four helpers translate by one frame's step at the base moveSpeed, without the Shift
    /// boost.
    /// </summary>
    public void tournerHaut()
    {
        transform.position += transform.up * moveSpeed * Time.deltaTime;
    }
    public void tournerBas()
    {
        transform.position -= transform.up * moveSpeed * Time.deltaTime;
    }
    public void tournerDroit()
    {
        transform.position += transform.right * moveSpeed * Time.deltaTime;
    }
    public void tournerGauche()
    {
        transform.position -= transform.right * moveSpeed * Time.deltaTime;
    }
    public void AutoRotate()
    {
        bAutoRotate =!bAutoRotate;
    }

    /// <summary>
    /// Clamps dist into [min, max]. If min is greater than max, the result is always max, because
    /// the max check runs last.
    /// </summary>
    public static float ZoomLimit(float dist, float min, float max)
    {
        if (dist < min)
        {
            dist = min;
        }
        if (dist > max)
        {
            dist = max;
        }
        return dist;
    }
}
