using UnityEngine;

public class MeshCombiner : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Debug.Log("Mesh Combiner script fired.");
		
		// A MeshFilter on this object itself is left out; it receives the combined mesh.
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[filters.Length];
		for (int i=0; i<filters.Length; i++) {
			if (filters[i].gameObject.GetInstanceID() != gameObject.GetInstanceID()) {
				combine[i].mesh = filters[i].sharedMesh;
				// World matrices place the combined mesh in world space. A 16-bit index mesh holds
				// at most 65535 vertices.
				combine[i].transform = filters[i].transform.localToWorldMatrix;
			}
		}
		
		MeshFilter filter = (MeshFilter)transform.GetComponent(typeof(MeshFilter)); 
		if (filter == null)
		{
			filter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
		}
		filter.mesh = new Mesh();
		filter.mesh.CombineMeshes(combine);
		
		gameObject.active = true;
	}
}
