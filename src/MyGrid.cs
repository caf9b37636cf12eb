/*
 * Holds a grid size on an object that must also carry a mesh renderer and a mesh filter.
 */
using UnityEngine;

[RequireComponent( typeof( MeshRenderer ) )]
[RequireComponent( typeof( MeshFilter ) )]

public class MyGrid : MonoBehaviour
{
	public int GridSize;
}
