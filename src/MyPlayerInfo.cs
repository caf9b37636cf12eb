/*
 * Data asset for one player: a display name, a spinner object and a colour choice. MyColorForColor
 * turns that choice into a Unity Color. Most colours are built by MyNewColor from a hue in degrees
 * and a saturation and value on a 0–255 scale. Black and both White choices are fixed grey levels.
 * Any choice without a branch, such as None or Wood, returns white.
 */
using UnityEngine;

public class MyPlayerInfo : ScriptableObject {

	public enum MyColor {
		None,
		Wood,
		Silver,
		Gold,
		Metallic_Rainbow,
		Black, 
		White,
		Red,
		Orange,
		Yellow,
		Green,
		Blue,
		Purple,
		Pink,
		Glow_White, 
		Glow_Red,
		Glow_Orange,
		Glow_Yellow,
		Glow_Green,
		Glow_Blue,
		Glow_Purple,
		Glow_Pink,
	}

	public MyColor myColor;

	public GameObject mySpinner;
	public string myName;

	public MyPlayerInfo(string name, GameObject spinner, MyColor color) {
		myColor = color;
		mySpinner = spinner;
		myName = name;
	}

	private Color MyNewColor(float hue, float sat, float vib) {
		// Example: (20, 255, 255) becomes hue 0.056, saturation 1 and value 1.
		return Color.HSVToRGB(hue/360f, sat/255f, vib/255f);
	}

	public Color MyColorForColor() {
		if (myColor == MyColor.Black) {
			return new Color(0, 0, 0);
		} else if (myColor == MyColor.White) {
			// White is a 0.7 grey rather than full white, and so is Glow_White.
			return new Color(0.7f, 0.7f, 0.7f);
		} else if (myColor == MyColor.Red) {
			return MyNewColor(0, 245, 225);
		} else if (myColor == MyColor.Orange) {
			return MyNewColor(20, 255, 255);
		} else if (myColor == MyColor.Yellow) {
			return MyNewColor(50, 225, 180);
		} else if (myColor == MyColor.Green) {
			return MyNewColor(134, 203, 125);
		} else if (myColor == MyColor.Blue) {
			return MyNewColor(221, 255, 255);
		} else if (myColor == MyColor.Purple) {
			return MyNewColor(236, 184, 140);
		} else if (myColor == MyColor.Pink) {
			return MyNewColor(350, 160, 255);
		} else if (myColor == MyColor.Glow_White) {
			return new Color(0.7f, 0.7f, 0.7f);
		} else if (myColor == MyColor.Glow_Red) {
			return MyNewColor(0, 220, 225);
		} else if (myColor == MyColor.Glow_Orange) {
			return MyNewColor(5, 220, 255);
		} else if (myColor == MyColor.Glow_Yellow) {
			return MyNewColor(50, 220, 255);
		} else if (myColor == MyColor.Glow_Green) {
			return MyNewColor(125, 220, 255);
		} else if (myColor == MyColor.Glow_Blue) {
			return MyNewColor(221, 220, 255);
		} else if (myColor == MyColor.Glow_Purple) {
			return MyNewColor(236, 220, 255);
		} else if (myColor == MyColor.Glow_Pink) {
			return MyNewColor(350, 220, 255);
		}
		return Color.white;
	}


}
