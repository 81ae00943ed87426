// Stand-in for Vectrosity's line drawing (a renderer, not rebuilt): a line keeps the points array
// it is given; drawing keeps a copy of the points as drawn.
using UnityEngine;

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	public Color color;
	public Vector3[] drawnPoints = new Vector3[0];

	public VectorLine(string name, Vector3[] points, Material material, float width)
	{
		this.name = name;
		points3 = points;
	}
}

public static class Vector
{
	public static void SetColor(VectorLine line, Color color) { line.color = color; }

	public static void DrawLine3D(VectorLine line) { line.drawnPoints = (Vector3[])line.points3.Clone(); }

	public static void ZeroPointsInLine(VectorLine line)
	{
		for (int i = 0; i < line.points3.Length; i++)
			line.points3[i] = Vector3.zero;
	}
}

public static class VectorManager
{
	public static bool useDrawLine3D;
}
