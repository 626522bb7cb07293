/*
 * A MonoBehaviour that only holds one Material reference, assigned from outside, and adds no
 * behaviour.
 */
using UnityEngine;

public class TextureDrop : MonoBehaviour
{
    public Material mat;
}
