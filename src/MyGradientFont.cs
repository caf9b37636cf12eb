/*
 * A UI mesh effect that recolours each vertex of a Graphic, such as text, with a linear gradient
 * between two colours along y or x. ModifyMesh first reads the vertex stream to find the lowest
 * and highest coordinate on the chosen axis. It then turns each vertex's position into a fraction
 * of that span and writes back a colour lerped from EndColor at the low edge to StartColor at the
 * high edge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyGradientFont : BaseMeshEffect
{
	public enum Type
	{
		Vertical,
		Horizontal
	}

	[SerializeField] private Color32 StartColor = Color.white;

	[SerializeField] private Color32 EndColor = Color.black;

	[SerializeField] public Type GradientType;

	/// <summary>
	/// Offset is subtracted from the lerp fraction, which moves the whole gradient along the axis;
	/// a positive value pushes more of the glyphs toward EndColor.
	/// </summary>
	[SerializeField, Range(-1.5f, 1.5f)] public float Offset = 0f;

	public override void ModifyMesh(VertexHelper helper)
	{
		if (!IsActive() || helper.currentVertCount == 0)
		{
			return;
		}

		List<UIVertex> list = new List<UIVertex>();
		helper.GetUIVertexStream(list);
		var count = list.Count;

		switch (GradientType)
		{
			case Type.Vertical:
				var bottomY = list[0].position.y;
				var topY = list[0].position.y;
				var y = 0f;
				var range = 0f;
				// The loop starts with vertex 0 as both the lowest and the highest value and
				// widens that span with every other vertex.
				for (int i = count - 1; i >= 1; --i)
				{
					y = list[i].position.y;
					if (y > topY)
						topY = y;
					else if (y < bottomY)
						bottomY = y;
				}

				// The reciprocal of the span is stored so that each vertex needs only a multiply
				// to get its fraction.
				range = 1 / (topY - bottomY);

				UIVertex uiVertex;
				uiVertex = new UIVertex();

				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref uiVertex, i);
					// Example: bottom 0, top 100, a vertex at y 25 and Offset 0 give t = 0.25, a
					// colour a quarter of the way from EndColor to StartColor. Color32.Lerp clamps
					// t to [0, 1], so when Offset pushes past an edge the colour stays flat there.
					uiVertex.color = Color32.Lerp(EndColor, StartColor, (uiVertex.position.y - bottomY) * range - Offset);
					helper.SetUIVertex(uiVertex, i);
				}

				break;
			case Type.Horizontal:
				var leftX = list[0].position.x;
				var rightX = list[0].position.x;
				var x = 0f;
				range = 0f;
				for (int i = count - 1; i >= 1; --i)
				{
					x = list[i].position.x;
					if (x > rightX)
						rightX = x;
					else if (x < leftX)
						leftX = x;
				}

				// Same span reciprocal as the vertical case, measured on x from the leftmost to
				// the rightmost vertex.
				range = 1 / (rightX - leftX);

				uiVertex = new UIVertex();

				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref uiVertex, i);
					uiVertex.color = Color32.Lerp(EndColor, StartColor, (uiVertex.position.x - leftX) * range - Offset);
					helper.SetUIVertex(uiVertex, i);
				}

				break;
			default:
				break;
		}
	}
}
