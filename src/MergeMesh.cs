/*
 * Merges the meshes of every MeshFilter under this object, its own included, into one new mesh on
 * this object's MeshFilter and hides the source objects. It runs from the context menu, also in
 * edit mode.
 */
using UnityEngine;
[ExecuteInEditMode]

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MergeMesh : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}

    [ContextMenu("Merger")]
    public void Merger()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        int i = 0;
        while (i < meshFilters.Length)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            // Vertices are baked in this object's space, as its own transform draws them.
            combine[i].transform = transform.localToWorldMatrix.inverse * meshFilters[i].transform.localToWorldMatrix;
            // GetComponentsInChildren includes this object's own MeshFilter, so this object is
            // deactivated too and is switched back on after the merge.
            meshFilters[i].gameObject.active = false;
            i++;
        }
        // A fresh mesh is assigned first; the combine then fills it, leaving the source meshes
        // untouched.
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        transform.gameObject.active = true;
    }
}
