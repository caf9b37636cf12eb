/*
 * When the component starts, merges the child meshes into one combined mesh per material, grouping
 * them by material name. A first pass gives each distinct material name on the child MeshRenderers
 * its own bucket. A second pass adds each single-material mesh to its bucket and removes that
 * mesh's renderer. A final pass creates one child object for each material to hold the merged
 * mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyMeshCombine : MonoBehaviour {

	public MyMeshCombine() {}

	void Start() {
		// Multiplying by this turns each child's world matrix into this object's local space,
		// matching the combined objects placed at local identity.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;

		Dictionary<string, List<CombineInstance>> combineInstanceArrays = new Dictionary<string, List<CombineInstance>>();
		Dictionary<string, Material> materialDictionary = new Dictionary<string, Material>();

		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer meshRenderer in meshRenderers) {
			foreach (Material m in meshRenderer.sharedMaterials) {
				// Buckets are keyed by name, so two materials with the same name share one bucket
				// and the first one seen is used.
				if (m != null && !combineInstanceArrays.ContainsKey(m.name)) {
					combineInstanceArrays.Add(m.name, new List<CombineInstance>());
					materialDictionary.Add(m.name, m);
				}
			}
		}

		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

		foreach (MeshFilter meshFilter in meshFilters) {
			if (meshFilter.sharedMesh == null) {
				continue;
			}
			Renderer renderer = meshFilter.GetComponent<Renderer>();
			if (renderer.sharedMaterial == null) {
				continue;
			}
			if (renderer.sharedMaterials.Length > 1) {
				continue;
			}
			CombineInstance ci = new CombineInstance {
				mesh = meshFilter.sharedMesh,
				transform = myTransform * meshFilter.transform.localToWorldMatrix
			};
			combineInstanceArrays[renderer.sharedMaterial.name].Add(ci);
			// Only the renderer goes, so the original stops drawing while its filter and mesh
			// remain.
			Destroy(renderer);
		}

		foreach (Material material in materialDictionary.Values) {
			GameObject go = new GameObject("Combined mesh");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			MeshFilter meshFilter = (MeshFilter)go.AddComponent(typeof(MeshFilter));
			// true, true merges every instance into a single submesh and applies each instance's
			// matrix.
			meshFilter.mesh.CombineMeshes(combineInstanceArrays[material.name].ToArray(), true, true);
			MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
			meshRenderer.material = material;
		}

	}

}
