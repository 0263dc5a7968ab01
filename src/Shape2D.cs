using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An obstacle outline: the rope wraps round its corners and the hook slides along it.
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class Shape2D : MonoBehaviour
{
	/// <summary>
	/// How far the hook's route keeps off the outline: just over the hook's 0.1 cast radius.
	/// </summary>
	const float Clearance = 0.12f;

	/// <summary>
	/// The outline in local space, either winding.
	/// </summary>
	public Vector2[] localPoints;

	/// <summary>
	/// Outward unit normal at each corner in world space: the bisector of its two edges' normals.
	/// Worked out on each read, so it is ready before this object's Awake.
	/// </summary>
	public Vector2[] normals
	{
		get { return CornerNormals(EdgeNormals(WorldPoints())); }
	}

	void Awake()
	{
		GetComponent<PolygonCollider2D>().points = localPoints;
	}

	/// <summary>
	/// Fills path with the hook's route from 'from' toward 'to' that slides along the outline instead
	/// of entering it: round the corners between the edge nearest 'from' and the one nearest 'to'
	/// (the shorter way), then to 'to' itself, or its nearest outline point pushed out when 'to' is
	/// too close or inside.
	/// </summary>
	public void GetInputPath(Vector2 from, Vector2 to, List<Vector2> path)
	{
		Vector2[] world = WorldPoints();
		Vector2[] edgeNormals = EdgeNormals(world);
		Vector2[] cornerNormals = CornerNormals(edgeNormals);
		int n = world.Length;

		int fromEdge = NearestEdge(world, from, out _, out _);
		int toEdge = NearestEdge(world, to, out _, out _);

		// A corner pushed out along its normal; an inward corner (like an L's inner one) needs more
		// than Clearance to be Clearance off both its edges.
		Vector2 CornerPoint(int c)
		{
			bool inward = Vector2.Dot(edgeNormals[(c + n - 1) % n], world[(c + 1) % n] - world[c]) > 0;
			return world[c] + cornerNormals[c] * (inward ? Clearance / Vector2.Dot(cornerNormals[c], edgeNormals[c]) : Clearance);
		}

		// 'to' itself when clear enough, else its nearest outline point pushed out; again, since a
		// point pushed off one side of an inward corner may land too near the other.
		Vector2 target = to;
		for (int pass = 0; pass < 4; pass++)
		{
			Vector2 nearest;
			float t;
			int e = NearestEdge(world, target, out nearest, out t);
			Vector2 normal = t <= 0 ? cornerNormals[e] : t >= 1 ? cornerNormals[(e + 1) % n] : edgeNormals[e];
			if (Vector2.Dot(target - nearest, normal) >= Clearance - 1e-4f)
			{
				break;
			}
			target = t <= 0 ? CornerPoint(e) : t >= 1 ? CornerPoint((e + 1) % n) : nearest + normal * Clearance;
		}

		// Going forward from edge i to edge i + 1 passes corner i + 1; going back passes corner i.
		int forward = (toEdge - fromEdge + n) % n;
		if (forward <= n / 2)
		{
			for (int k = 1; k <= forward; k++)
			{
				path.Add(CornerPoint((fromEdge + k) % n));
			}
		}
		else
		{
			for (int k = 0; k < n - forward; k++)
			{
				path.Add(CornerPoint((fromEdge - k + n) % n));
			}
		}
		path.Add(target);
	}

	Vector2[] WorldPoints()
	{
		Vector2[] world = new Vector2[localPoints.Length];
		for (int i = 0; i < world.Length; i++)
		{
			world[i] = transform.TransformPoint(localPoints[i]);
		}
		return world;
	}

	/// <summary>
	/// Outward unit normal of each edge, edge i running from corner i to corner i + 1.
	/// </summary>
	static Vector2[] EdgeNormals(Vector2[] world)
	{
		int n = world.Length;
		// Twice the signed area: positive for a counter-clockwise outline, whose outside is on the
		// right of each edge.
		float area = 0;
		for (int i = 0; i < n; i++)
		{
			Vector2 a = world[i], b = world[(i + 1) % n];
			area += a.x * b.y - b.x * a.y;
		}

		Vector2[] result = new Vector2[n];
		for (int i = 0; i < n; i++)
		{
			Vector2 edge = world[(i + 1) % n] - world[i];
			result[i] = new Vector2(edge.y, -edge.x).normalized * (area > 0 ? 1 : -1);
		}
		return result;
	}

	static Vector2[] CornerNormals(Vector2[] edgeNormals)
	{
		int n = edgeNormals.Length;
		Vector2[] result = new Vector2[n];
		for (int i = 0; i < n; i++)
		{
			result[i] = (edgeNormals[(i + n - 1) % n] + edgeNormals[i]).normalized;
		}
		return result;
	}

	/// <summary>
	/// The edge nearest p, its nearest point and where that lies along it (0 at its first corner,
	/// 1 at its second).
	/// </summary>
	static int NearestEdge(Vector2[] world, Vector2 p, out Vector2 nearest, out float t)
	{
		int best = 0;
		float bestDist = float.MaxValue;
		nearest = p;
		t = 0;
		for (int i = 0; i < world.Length; i++)
		{
			Vector2 a = world[i], ab = world[(i + 1) % world.Length] - a;
			float s = Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
			Vector2 point = a + ab * s;
			float dist = (p - point).sqrMagnitude;
			if (dist < bestDist)
			{
				best = i;
				bestDist = dist;
				nearest = point;
				t = s;
			}
		}
		return best;
	}
}
