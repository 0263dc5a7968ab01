using UnityEngine;

/// <summary>
/// Small geometry helpers for the rope's corner search.
/// </summary>
public static class GameMath
{
	/// <summary>
	/// True when p lies inside the triangle or on its border, whatever the winding.
	/// </summary>
	public static bool DoesTriangleContains(Vector2 t1, Vector2 t2, Vector2 t3, Vector2 p)
	{
		float d1 = Cross(t2 - t1, p - t1);
		float d2 = Cross(t3 - t2, p - t2);
		float d3 = Cross(t1 - t3, p - t3);
		bool hasNeg = d1 < 0 || d2 < 0 || d3 < 0;
		bool hasPos = d1 > 0 || d2 > 0 || d3 > 0;

		if (!hasNeg && !hasPos)
		{
			// A flat triangle with p on its line: p must lie between two of the corners.
			return Vector2.Dot(t1 - p, t2 - p) <= 0 || Vector2.Dot(t2 - p, t3 - p) <= 0 || Vector2.Dot(t1 - p, t3 - p) <= 0;
		}
		return !(hasNeg && hasPos);
	}

	/// <summary>
	/// The unsigned angle at a between a→b and a→p, in degrees.
	/// </summary>
	public static float AngleBetweenLineAndPoint(Vector2 a, Vector2 b, Vector2 p)
	{
		return Vector2.Angle(b - a, p - a);
	}

	static float Cross(Vector2 u, Vector2 v)
	{
		return u.x * v.y - u.y * v.x;
	}
}
