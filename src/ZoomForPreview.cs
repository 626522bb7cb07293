/*
 * A MonoBehaviour with no fields or methods of its own, so attaching it does nothing.
 */
using UnityEngine;

public class ZoomForPreview : MonoBehaviour
{
}
