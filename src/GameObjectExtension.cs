/*
 * Extension that sets a layer on an object and, by default, on every descendant, inactive ones
 * included.
 */
using UnityEngine;

public static class GameObjectExtension {

	public static void SetLayer(this GameObject parent, int layer, bool includeChildren = true) {
		parent.layer = layer;
		if (includeChildren) {
			foreach (Transform child in parent.transform.GetComponentsInChildren<Transform>(true)) {
				child.gameObject.layer = layer;
			}
		}
	}

}
