/*
 * Builds a graph of polygon outline nodes from Shape2D points and answers queries over it.
 * CreateNodeList turns each shape's world points into one closed ring through AddPolygon, dropping
 * points already seen in any earlier shape. A node's id equals its index in the list, so neighbour
 * ids and GetNode look nodes up directly. GetNodesInsideTriangle picks one node inside a triangle,
 * skipping nodes flagged processed, and ResetProcessed clears those flags.
 */
using Pelnelin;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Data struct that contains node informations
/// </summary>
[Serializable]
public class Node
{
	public Vector2 pos = Vector2.zero;
	public bool processed = false;
	public int id = -1;
	/// <summary>
	/// These are the previous and next node in the same ring, as ids; they are -1 only until
	/// AddPolygon fills them.
	/// </summary>
	public int neighborId1 = -1;
	public int neighborId2 = -1;
    public Vector2 surfaceNormal;
	public Stack<Vector2> normals = new Stack<Vector2>();
}

/// <summary>
/// Contains all nodes in the scene and provides services related to node.
/// </summary>
public class NodeList
{
	List<Node> nodes = new List<Node>();

	public void AddPolygon(List<Vector2> positions, Vector2[] surfaceNormals)
	{
		// Append as a closed ring with ids startIndex..lastIndex inclusive, e.g. 3 points after 4
		// nodes get ids 4, 5, 6.
		int startIndex = nodes.Count;
		int lastIndex = positions.Count - 1 + startIndex;
		for (int i = startIndex; i <= lastIndex; i++)
		{
			Node node = new Node();
			node.id = i;

			int prevIndex = i - 1;
			if (prevIndex < startIndex) 
			{
				prevIndex = lastIndex;
			}

			int nextIndex = i + 1;
			if (nextIndex > lastIndex) 
			{
				nextIndex = startIndex;
			}

			node.neighborId1 = prevIndex;
			node.neighborId2 = nextIndex;
			node.pos = positions [i - startIndex];
			// surfaceNormals must have at least as many entries as positions, matched by position.
			node.surfaceNormal = surfaceNormals [i - startIndex];
			nodes.Add (node);
		}
	}

    /// <summary>
    /// Returns the id of the node inside triangle t1 t2 t3 with the smallest angle from line t1-t2
    /// as GameMath measures it, with ties within Mathf.Epsilon going to the node nearer t1.
    /// Processed nodes and lastNodeId are skipped, and -1 means none qualified.
    /// </summary>
    public int GetNodesInsideTriangle(Vector2 t1, Vector2 t2, Vector2 t3, int lastNodeId)
    {

        int resultIdx = -1;
        float minAngle = float.MaxValue, minMag = float.MaxValue;

        // find the longest side
        float dist1 = (t1 - t2).sqrMagnitude, dist2 = (t1 - t3).sqrMagnitude, dist3 = (t2 - t3).sqrMagnitude;

        Vector2 targetPos = Vector2.zero;
        float targetDist = 0;

        // Nodes are first filtered to those within the longest side's length of its midpoint, a
        // circle that encloses the triangle. For (0,0), (4,0), (0,3) the side t2-t3 wins, giving
        // midpoint (2,1.5) and squared radius 25.
        if(dist1 > dist2)
        {
            if (dist1 > dist3)
            {
                targetPos = (t1 + t2) / 2;
                targetDist = dist1;
            }
            else
            {
                targetPos = (t2 + t3) / 2;
                targetDist = dist3;
            }
        }
        else
        {
            if(dist2 > dist3)
            {
                targetPos = (t1 + t3) / 2;
                targetDist = dist2;
            }
            else
            {
                targetPos = (t2 + t3) / 2;
                targetDist = dist3;
            }
        }

		for (int i = 0; i < nodes.Count; i++) 
		{
			Node node = nodes[i];
            if (!node.processed && node.id != lastNodeId)
            {

                float nodeDist = (node.pos - targetPos).sqrMagnitude;

                if (nodeDist < targetDist && GameMath.DoesTriangleContains(t1, t2, t3, node.pos))
                {
                    float angle = GameMath.AngleBetweenLineAndPoint(t1, t2, node.pos);
                    float mag = (node.pos - t1).magnitude;


                    if ((angle < minAngle) || Mathf.Abs(angle - minAngle) < Mathf.Epsilon && mag < minMag)
                    {
                        resultIdx = node.id;
                        minAngle = angle;
                        minMag = mag;
                    }
                }
            }
		}

		return resultIdx;
    }

	/// <summary>
	/// Only the list is new; both NodeLists hold the same Node objects, so processed flags set
	/// through one show in the other.
	/// </summary>
	public NodeList Copy()
	{
		List<Node> nodeList = new List<Node> ();
		nodeList.AddRange (nodes);

		return new NodeList { nodes = nodeList };
	}

	public Node GetNode(int id)
	{
		return nodes[id];
	}

	public void ResetProcessed()
	{
		int count = nodes.Count;

		for (int i = 0; i < count; i++) 
		{
			nodes [i].processed = false;
		}
	}

    /// <summary>
    /// Points from all shapes share one HashSet keyed on world coordinates times 1000, truncated to
    /// int. So (1.0004, 2) and (1.0001, 2) both become (1000, 2000), and only the first is kept. A
    /// shape whose points were all seen adds no nodes. Each point's normal comes from the same
    /// index in shape.normals.
    /// </summary>
    public static NodeList CreateNodeList(Shape2D[] shape2Ds)
    {
        HashSet<DalIndex> hashset = new HashSet<DalIndex>();
        List<Vector2> positionList = new List<Vector2>();
        List<Vector2> normalList = new List<Vector2>();

        NodeList nodeList = new NodeList();
        foreach (var shape in shape2Ds)
        {
            positionList.Clear();
            normalList.Clear();
            Vector2[] normals = shape.normals;
            for (int i = 0; i < shape.localPoints.Length; i++)
            {
                Vector2 pos = shape.transform.TransformPoint(shape.localPoints[i]);

                DalIndex key = new DalIndex((int)(pos.x * 1000), (int)(pos.y * 1000));

                if (!hashset.Contains(key))
                {
                    hashset.Add(key);
                    positionList.Add(pos);
                    normalList.Add(normals[i]);
                }
            }
            nodeList.AddPolygon(positionList, normalList.ToArray());
        }
        return nodeList;
    }
}
