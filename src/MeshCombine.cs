/*
 * Merges the meshes of all child MeshFilters into one new mesh on this object's own MeshFilter. It
 * then deactivates those children and activates this object, so only the merged mesh stays
 * visible.
 */
using UnityEngine;

public class MeshCombine : MonoBehaviour {

	public void Combine () {

        // This object's own MeshFilter is excluded, because it receives the result.
        MeshFilter[] meshFilters = System.Array.FindAll(this.GetComponentsInChildren<MeshFilter>(), filter => filter.gameObject != gameObject);
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        int i = 0;

        while (i < meshFilters.Length)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            // Each part is placed using its parent's local position and rotation together with its
            // own local scale.
            combine[i].transform = Matrix4x4.TRS(meshFilters[i].transform.parent.localPosition, meshFilters[i].transform.parent.localRotation, meshFilters[i].transform.localScale);
            meshFilters[i].gameObject.active = false;
            i++;
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        transform.gameObject.active = true;
	}
}
