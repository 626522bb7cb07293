// Stand-in of Unity's Camera: its settings, Camera.main, and real perspective/orthographic screen<->world projection. Draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture;
        /// <summary>Viewport rectangle, normalized (0..1) over the screen or the target texture.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera tagged "MainCamera" on an active GameObject.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));

        // Size of what the camera draws into: its target texture, else the screen.
        float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect => new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight);

        /// <summary>Width / height of the viewport.</summary>
        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        /// <summary>Camera space as Unity's transform: x right, y up, z forward (distance along forward).</summary>
        Vector3 WorldToLocal(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
        Vector3 LocalToWorld(Vector3 local) => transform.position + transform.rotation * local;

        // Half extents of the view at camera-space depth z.
        Vector2 HalfExtents(float z)
        {
            float halfH = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfH * aspect, halfH);
        }

        /// <summary>Viewport point (0..1 over the camera rect, z = distance along forward).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = WorldToLocal(position);
            Vector2 half = HalfExtents(p.z);
            return new Vector3((p.x / half.x + 1f) * 0.5f, (p.y / half.y + 1f) * 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            return LocalToWorld(new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        /// <summary>Pixel coordinates (origin bottom-left) and z = distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        /// <summary>World point at screen position (x, y) and distance z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        /// <summary>Nothing is drawn: a target texture is cleared to the background colour, between the camera object's OnPreRender and OnPostRender.</summary>
        public void Render()
        {
            gameObject.SendMessage("OnPreRender", SendMessageOptions.DontRequireReceiver);
            if (targetTexture != null) targetTexture.Fill(backgroundColor);
            gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
        }
    }
}
