/*
 * Shows a vertical two-colour gradient on a quad by building a 1×2 texture with a bottom pixel and
 * a top pixel and setting it as the quad material's main texture. Start first tints that material
 * grey and then applies the gradient with myTopColor and myBottomColor. MySetSingleColor builds
 * the same kind of texture with both pixels set to one fixed grey, so the quad looks flat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MyGradientBackground : MonoBehaviour
{
	public float myChangeBGHue = 0.0f;
	public float myChangeBGSat = 0.0f;
	public float myChangeBGBright = 0.0f;
	public float myChangeFGHue = 0.0f;
	public float myChangeFGSat = 0.0f;
	public float myChangeFGBright = 0.0f;
	public float myChangeColorRate = 0.0f;
	public bool myChangeColorsFlipped = false;
	public bool myStaticColors = false;
	private Texture2D myTexture;
	public Material myFloatingBackgroundMaterial;
	public Color myTopColor;
	public Color myBottomColor;
	[Range(0,1)]
	public float myHue = 0.0f;
	public GameObject myQuad;
	private int myColorCounterInt;
	private float myColorChangeTime;
	public List<Color> myColors;
	private bool myColorIsChanging = false;

	void MyChangeColor()
	{
	}

	void Start()
	{
		// The grey (value about 0.647, no saturation) multiplies with the texture applied next in
		// whatever shader uses the material colour.
		myQuad.GetComponent<Renderer>().material.color = Color.HSVToRGB(0, 0, 0.64705884f);
		MySetGradientColor();
	}

	public void MySetGradientColor()
	{
		myFloatingBackgroundMaterial = myQuad.GetComponent<Renderer>().material;
		myTexture = new Texture2D( 1 , 2 );
		myTexture.SetPixel( 1 , 1 , myTopColor );
		myTexture.SetPixel( 1 , 0 , myBottomColor );
		// Bilinear filtering blends the two pixels into a smooth fade across the quad, and Clamp
		// stops the top colour from wrapping into the bottom edge.
		myTexture.filterMode = FilterMode.Bilinear;
		myTexture.wrapMode = TextureWrapMode.Clamp;
		// Apply copies the pixel changes to the GPU; until it runs, the SetPixel calls have no
		// visible effect.
		myTexture.Apply();
		myFloatingBackgroundMaterial.mainTexture = myTexture;
	}

	public void MySetSingleColor()
	{
		myFloatingBackgroundMaterial = myQuad.GetComponent<Renderer>().material;
		myTexture = new Texture2D( 1 , 2 );
		// Both pixels get the same dark grey (0.25), so filtering has nothing to blend and the
		// quad looks uniform.
		Color color = new Color( 0.25f , 0.25f , 0.25f );
		myTexture.SetPixel( 1 , 1 , color );
		myTexture.SetPixel( 1 , 0 , color );
		myTexture.filterMode = FilterMode.Bilinear;
		myTexture.wrapMode = TextureWrapMode.Clamp;
		myTexture.Apply();
		myFloatingBackgroundMaterial.mainTexture = myTexture;
	}
}
