using System;
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;

/// <summary>
/// The rope from the current checkpoint's anchor to the hook. It wraps round the shape corners
/// (NodeList) that it sweeps over and unwraps them when it swings back.
/// </summary>
public class Rope : MonoBehaviour
{
	/// <summary>
	/// This rope's copy of the shapes' corners, set by LevelController.
	/// </summary>
	[NonSerialized]
	public NodeList nodeList;

	public LineRenderer lineRenderer;

	[NonSerialized]
	public RopeData ropeData = new RopeData();

	[NonSerialized]
	public RopeMover ropeMover;

	// Made here, not in Awake: LevelController's Awake may set the rope up before this Awake runs.
	public Rope()
	{
		ropeMover = new RopeMover(this);
	}

	void Awake()
	{
		// The shapes stand still, so their world outlines are taken once.
		foreach (Shape2D shape in FindObjectsOfType<Shape2D>())
		{
			Vector2[] outline = new Vector2[shape.localPoints.Length];
			for (int i = 0; i < outline.Length; i++)
			{
				outline[i] = shape.transform.TransformPoint(shape.localPoints[i]);
			}
			ropeMover.outlines.Add(outline);
		}
	}

	/// <summary>
	/// Unwraps every corner and starts a straight rope from anchor to hook.
	/// </summary>
	public void SetupRope(Vector2 anchor, Vector2 hook)
	{
		ropeMover.UnwrapAll();
		ropeData.nodes.Clear();
		ropeData.ids.Clear();
		ropeData.nodes.Add(anchor);
		ropeData.ids.Add(-1);
		ropeData.end = hook;
		UpdateLineRenderer(hook);
	}

	public void UpdateLineRenderer(Vector2 hook)
	{
		List<Vector2> nodes = ropeData.nodes;
		lineRenderer.positionCount = nodes.Count + 1;
		for (int i = 0; i < nodes.Count; i++)
		{
			lineRenderer.SetPosition(i, nodes[i]);
		}
		lineRenderer.SetPosition(nodes.Count, hook);
	}
}

/// <summary>
/// The rope's bends: the anchor, then each wrapped corner; and where its hook end is.
/// </summary>
public class RopeData
{
	public List<Vector2> nodes = new List<Vector2>();
	/// <summary>
	/// NodeList ids of the nodes, -1 for the anchor.
	/// </summary>
	public List<int> ids = new List<int>();
	public Vector2 end;

	public Vector2 LastNodePos { get { return nodes[nodes.Count - 1]; } }
	public int LastNodeId { get { return ids[ids.Count - 1]; } }
}

/// <summary>
/// Moves the rope's end, wrapping and unwrapping corners on the way.
/// </summary>
public class RopeMover
{
	readonly Rope rope;
	/// <summary>
	/// World outlines of the shapes, which the rope must not cross.
	/// </summary>
	internal readonly List<Vector2[]> outlines = new List<Vector2[]>();

	public RopeMover(Rope rope)
	{
		this.rope = rope;
	}

	/// <summary>
	/// Moves the end to newEnd; false, with the rope left as it was, when a segment it makes would
	/// still cross a shape.
	/// </summary>
	public bool MoveRope(Vector2 newEnd)
	{
		RopeData data = rope.ropeData;
		NodeList nodeList = rope.nodeList;
		List<int> savedIds = new List<int>(data.ids);
		List<Vector2> savedSides = savedIds.ConvertAll(id => id < 0 ? Vector2.zero : nodeList.GetNode(id).normals.Peek());

		// Each corner that the last segment sweeps over between the old end and the new one is
		// wrapped, the one first met first; the rest of the sweep is then seen from it.
		int idx = nodeList.GetNodesInsideTriangle(data.LastNodePos, data.end, newEnd, data.LastNodeId);
		while (idx != -1)
		{
			Node node = nodeList.GetNode(idx);
			Wrap(node, TurningSide(data.LastNodePos, node, newEnd));
			idx = nodeList.GetNodesInsideTriangle(node.pos, data.end, newEnd, node.id);
		}

		// A corner unwraps once the rope turns back past straight there.
		while (data.ids.Count > 1 && Vector2.Dot(newEnd - data.LastNodePos, nodeList.GetNode(data.LastNodeId).normals.Peek()) < 0)
		{
			UnwrapLast();
		}

		// The segments this move made (the last one, and any between corners just wrapped: a
		// corner already wrapped is no longer searched, so the sweep may pass it) must stay clear.
		for (int i = Mathf.Min(savedIds.Count, data.nodes.Count) - 1; i < data.nodes.Count; i++)
		{
			if (Crosses(data.nodes[i], i + 1 < data.nodes.Count ? data.nodes[i + 1] : newEnd))
			{
				UnwrapAll();
				for (int k = 1; k < savedIds.Count; k++)
				{
					Wrap(nodeList.GetNode(savedIds[k]), savedSides[k]);
				}
				return false;
			}
		}
		data.end = newEnd;
		return true;
	}

	internal void UnwrapAll()
	{
		while (rope.ropeData.ids.Count > 1)
		{
			UnwrapLast();
		}
	}

	void Wrap(Node node, Vector2 side)
	{
		node.processed = true;
		node.normals.Push(side);
		rope.ropeData.nodes.Add(node.pos);
		rope.ropeData.ids.Add(node.id);
	}

	void UnwrapLast()
	{
		RopeData data = rope.ropeData;
		Node node = rope.nodeList.GetNode(data.LastNodeId);
		node.processed = false;
		node.normals.Pop();
		data.nodes.RemoveAt(data.nodes.Count - 1);
		data.ids.RemoveAt(data.ids.Count - 1);
	}

	/// <summary>
	/// The side the rope turns to at node, as a unit vector across the segment that reaches it; a
	/// rope that meets the node dead straight turns toward the node's shape.
	/// </summary>
	static Vector2 TurningSide(Vector2 last, Node node, Vector2 end)
	{
		Vector2 dir = node.pos - last;
		Vector2 left = new Vector2(-dir.y, dir.x).normalized;
		float turn = Vector2.Dot(end - node.pos, left);
		if (turn == 0)
		{
			turn = -Vector2.Dot(node.surfaceNormal, left);
		}
		return turn < 0 ? -left : left;
	}

	/// <summary>
	/// True when segment a-b crosses an edge of a shape or runs through its inside (its midpoint
	/// inside, off the outline). Touching a corner or running along an edge is no crossing.
	/// </summary>
	bool Crosses(Vector2 a, Vector2 b)
	{
		Vector2 mid = (a + b) / 2;
		foreach (Vector2[] outline in outlines)
		{
			bool midInside = false;
			float midDist = float.MaxValue;
			for (int i = 0, j = outline.Length - 1; i < outline.Length; j = i++)
			{
				Vector2 p = outline[j], q = outline[i];
				if (Side(a, b, p) * Side(a, b, q) < 0 && Side(p, q, a) * Side(p, q, b) < 0)
				{
					return true;
				}
				if ((p.y > mid.y) != (q.y > mid.y) && mid.x < p.x + (mid.y - p.y) * (q.x - p.x) / (q.y - p.y))
				{
					midInside = !midInside;
				}
				midDist = Mathf.Min(midDist, (mid - DalMath.GetClosestPointOnLineSegment(mid, p, q)).magnitude);
			}
			if (midInside && midDist > 1e-3f)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Which side of line a-b p lies on: 1 left, -1 right, 0 on it (within a small tolerance).
	/// </summary>
	static int Side(Vector2 a, Vector2 b, Vector2 p)
	{
		float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
		return cross > 1e-4f ? 1 : cross < -1e-4f ? -1 : 0;
	}
}
