/*
 * An empty MonoBehaviour; it adds only its presence on a GameObject.
 */
using UnityEngine;

public class Identifiant : MonoBehaviour
{
}
