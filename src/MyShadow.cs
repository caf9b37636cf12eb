/*
 * A component with no fields or behaviour beyond its base MonoBehaviour.
 */
using UnityEngine;

public class MyShadow : MonoBehaviour {

	public MyShadow() {}

}
