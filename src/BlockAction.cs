/*
 * Shows the linked block 0.2 seconds after this object is enabled, then moves the block and this
 * object to the end of their sibling lists so they draw on top. Disabling this object hides the
 * block at once.
 */
using UnityEngine;
using System.Collections;

public class BlockAction : MonoBehaviour {
    public Transform block;

    public void OnEnable()
    {
        StartCoroutine("activation");
    }

    IEnumerator activation()
    {
        yield return new WaitForSeconds(0.2f);
        block.gameObject.SetActive(true);
        block.SetAsLastSibling();
        transform.SetAsLastSibling();
        yield return null;
    }
    
    public void OnDisable()
    {
       block.gameObject.SetActive(false);
    }
}
