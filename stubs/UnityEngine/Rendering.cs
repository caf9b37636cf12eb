// Stand-in for Unity's rendering, audio and animation components (UnityEngine). Nothing is drawn or
// heard: each keeps the state that the scripts set and read, as Unity documents it. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool allowHDR = true;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main => Host.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		public float aspect => (float)Screen.width / Screen.height;

		public void Render()
		{
			if (targetTexture != null)
			{
				targetTexture.timesRendered++;
			}
		}

		/// <summary>Perspective projection: z is the distance in front of the camera along its forward axis.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = Mathf.Tan(0.5f * fieldOfView * Mathf.Deg2Rad) * position.z;
			var local = new Vector3(
				(2 * position.x / Screen.width - 1) * halfHeight * aspect,
				(2 * position.y / Screen.height - 1) * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		/// <summary>The stand-in's own count of the renders that went into this target.</summary>
		public int timesRendered;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

		public bool Create() => true;
	}

	public class Texture2D : Texture
	{
		readonly Color[] myPixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			myPixels = new Color[width * height];
		}

		/// <summary>Coordinates outside the texture wrap round or clamp to its edge, by wrapMode.</summary>
		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x = ((x % width) + width) % width;
				y = ((y % height) + height) % height;
			}
			else
			{
				x = Math.Clamp(x, 0, width - 1);
				y = Math.Clamp(y, 0, height - 1);
			}
			return y * width + x;
		}

		public void SetPixel(int x, int y, Color color) => myPixels[Index(x, y)] = color;
		public Color GetPixel(int x, int y) => myPixels[Index(x, y)];
		public void Apply() { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> myColors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
			myColors = new Dictionary<string, Color>(source.myColors);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string propertyName, Color value) => myColors[propertyName] = value;
		public Color GetColor(string propertyName) => myColors.TryGetValue(propertyName, out Color c) ? c : Color.black;
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		bool myOwnsMaterial;

		public Material sharedMaterial
		{
			get => sharedMaterials.FirstOrDefault();
			set => sharedMaterials = new[] { value };
		}

		/// <summary>Reading it gives this renderer its own copy of the shared material, once.</summary>
		public Material material
		{
			get
			{
				if (!myOwnsMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					myOwnsMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				myOwnsMaterial = false;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		/// <summary>Appends every instance's vertices, moved through its matrix, and its triangles.</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			var allVertices = new List<Vector3>();
			var allTriangles = new List<int>();
			foreach (CombineInstance instance in combine)
			{
				int offset = allVertices.Count;
				allVertices.AddRange(instance.mesh.vertices.Select(v => useMatrices ? instance.transform.MultiplyPoint3x4(v) : v));
				allTriangles.AddRange(instance.mesh.triangles.Select(t => t + offset));
			}
			vertices = allVertices.ToArray();
			triangles = allTriangles.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get => sharedMesh ?? (sharedMesh = new Mesh());
			set => sharedMesh = value;
		}
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public float intensity = 1, range = 10;
		public LightShadows shadows;
	}

	public class Sprite : Object { }
	public class Font : Object { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animator : Behaviour
	{
		/// <summary>The stand-in's own record of the last Play: state, layer and normalised start time.</summary>
		public string playingState;
		public int playingLayer;
		public float playingTime;

		public void Play(string stateName, int layer, float normalizedTime)
		{
			playingState = stateName;
			playingLayer = layer;
			playingTime = normalizedTime;
		}
	}
}
