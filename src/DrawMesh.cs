/*
 * Previews spawnObject in the editor as a gizmo drawn at this object's pose, and can instantiate a
 * real copy in place. OnDrawGizmos fills meshFilters and materialsList once through the recursive
 * GetChildren. It then combines the cached meshes into one reused mesh and draws it on every gizmo
 * pass. UpdateScript empties the caches so the next pass rebuilds them, and waypoint markers are
 * added when isFlying is set.
 */
using System.Collections.Generic;
using UnityEngine;

//At level start, object is duplicated by placing the other object. Mode for map designer.
public class DrawMesh : MonoBehaviour {
    #region Fields
    private Material material;
    private CombineInstance[] combine;
    private Mesh combineMesh;
    private List<MeshFilter> meshFilters = new List<MeshFilter>();
    private List<Material> materialsList = new List<Material>();

    private int counter;

    public GameObject spawnObject;
    [HideInInspector]
    public bool isFlying;
    [HideInInspector]
    public int waypointMax;
    private bool isObjectChangeOtherFeatures;
    #endregion

    #region Public Methods
    /// <summary>
    /// Call after assigning a new spawnObject. Clearing the lists makes the next OnDrawGizmos
    /// collect the new hierarchy, and this object is renamed to match.
    /// </summary>
    public void UpdateScript() {
        this.meshFilters.Clear();
        this.materialsList.Clear();
        this.counter = 0;
        this.transform.name = spawnObject.name;
    }
    /// <summary>
    /// The copy becomes a sibling of this object with the same position and rotation, and takes
    /// spawnObject's name instead of Unity's "(Clone)" suffix.
    /// </summary>
    public GameObject SpawnMesh() {
        GameObject buildingObject = Instantiate (spawnObject, this.transform.position, this.transform.rotation) as GameObject;
        buildingObject.transform.parent = this.transform.parent;
        buildingObject.transform.name = spawnObject.name;

        return buildingObject;
    }
    #endregion

    #region Object Properties

    /// <summary>
    /// Adds spawnObject's own filter and materials only on the top call, where obj is spawnObject.
    /// Each call then adds obj's direct children and recurses into each child, so every descendant
    /// with a MeshFilter is collected once. A child's materials are added only when it also has a
    /// MeshFilter.
    /// </summary>
    private void GetChildren(GameObject obj){
        MeshFilter rootMeshFilter = spawnObject.GetComponent<MeshFilter>();
        MeshRenderer rootRenderer = spawnObject.GetComponent<MeshRenderer>();

        if(rootMeshFilter != null && obj == spawnObject){
            this.meshFilters.Add(rootMeshFilter);
            if(rootRenderer != null){
                this.materialsList.AddRange (rootRenderer.sharedMaterials);
            }
        }

        for (int counter = 0; counter < obj.transform.childCount; counter++) {
            MeshFilter childMeshFilter = obj.transform.GetChild (counter).GetComponent<MeshFilter>();

            if(childMeshFilter != null){
                this.meshFilters.Add(childMeshFilter);

            }

            MeshRenderer childRenderer = obj.transform.GetChild (counter).GetComponent<MeshRenderer> ();

            if (childRenderer != null && childMeshFilter != null) {
                this.materialsList.AddRange (childRenderer.sharedMaterials);
            }
		}

        //If this.spawnObject have children
        if(obj.transform.childCount > 0) {
            for (int counter = 0; counter < obj.transform.childCount; counter++){
                GetChildren(obj.transform.GetChild(counter).gameObject);
            }
        }
    }
    #endregion

    #region Object Draw Editor Control (2 Method)
    private void OnDrawGizmos () {
        //This.programs will work when you select spawnObject
        if (spawnObject != null) {
            // The hierarchy is collected only while the cache is empty; later passes reuse it
            // until UpdateScript clears it.
            if (this.meshFilters.Count < 1) {
                GetChildren(this.spawnObject);
            }

            for (int counter = 0; counter < materialsList.Count; counter++) {
                this.material = materialsList [counter];
                this.material.SetPass (0);
            }

            this.combine = new CombineInstance[this.meshFilters.Count];

            for (int counter = 0; counter < meshFilters.Count; counter++) {
                MeshFilter meshFilter = meshFilters [counter];
                combine [counter].mesh = meshFilter.sharedMesh;
                combine [counter].transform = Matrix4x4.TRS (meshFilter.transform.localPosition, meshFilter.transform.rotation, meshFilter.transform.localScale);
            }

            // One Mesh is created and then refilled on each pass; passing true merges everything
            // into a single sub-mesh.
            if (combineMesh == null)
                combineMesh = new Mesh ();
            combineMesh.CombineMeshes (this.combine, true);

            // Drawn at this object's position and rotation, but with spawnObject's own local
            // scale.
            Graphics.DrawMeshNow (combineMesh, Matrix4x4.TRS (this.transform.position, this.transform.rotation, this.spawnObject.transform.localScale));
        }
        if (isFlying) {
            DrawWaypointGizmos ();
        }
    }

    //Draws the flying object's waypoints in edit mode
    private void DrawWaypointGizmos (){
        Gizmos.color = Color.blue;
        
        // The markers sit waypointMax units to either side along world x. At x 50 with waypointMax
        // 10, the spheres are at 40 and 60, joined by a yellow line.
        Vector3 position = new Vector3 (this.transform.position.x + waypointMax, this.transform.position.y, this.transform.position.z);
        Gizmos.DrawSphere (position, 1F);

        Vector3 position2 = new Vector3 (this.transform.position.x - waypointMax, this.transform.position.y, this.transform.position.z);
        Gizmos.DrawSphere (position2, 1F);

        Gizmos.color = Color.yellow;

        Gizmos.DrawLine (position, position2);
    }
    #endregion
}
