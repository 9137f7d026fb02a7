/*
 * A horizontal platform of width cells at row y, with a collision segment along the bottom edge of
 * its cells. Shelves are registered in the static list all. The first Add() also creates the fixed
 * edge shelves and their start and end nodes, and Clear() resets the list so the next Add rebuilds
 * them.
 */
using UnityEngine;

public class Shelf
{
	public int x;

	public int y;

	public int width;

	private TorreNor.Segment _collider;

	public static System.Collections.Generic.List<Shelf> all;

	public Shelf(int x, int y, int width, bool mustGenerateNodes)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		if (mustGenerateNodes)
		{
			for (int i = 0; i < width; i++)
			{
				Node.Add(new Node(x + i, y, this));
			}
		}
		// The segment runs from the left edge of column x to the left edge of column x + width,
		// which covers exactly width cells.
		_collider = new TorreNor.Segment(new Vector2(PathClass.XToCellLeftX(this.x), PathClass.YToCellBottomY(this.y)), new Vector2(PathClass.XToCellLeftX(this.x + this.width), PathClass.YToCellBottomY(this.y)));
	}

	public Shelf(int x, int y, int width)
		: this(x, y, width, mustGenerateNodes: true)
	{
	}

	public override string ToString()
	{
		return "Shelf(x = " + x + ", y = " + y + ", width = " + width + ")";
	}

	public TorreNor.IntersectResult IsCollision(TorreNor.Circle circle)
	{
		TorreNor.IntersectResult result = TorreNor.IntersectResult.noExist;
		// Only circles centered at or above the segment can hit it, so the shelf stops things from
		// above only.
		if (circle.center.y >= _collider.center.y)
		{
			result = TorreNor.CollisionClass.GetIntersect(circle, _collider);
		}
		return result;
	}

	public TorreNor.IntersectResult IsCollision(TorreNor.Segment segment)
	{
		return TorreNor.CollisionClass.GetIntersect(segment, _collider);
	}

	public static Shelf Add(Shelf shelf)
	{
		if (all == null)
		{
			all = new System.Collections.Generic.List<Shelf>();
			// all is assigned before this recursive Add, so the call skips this block and simply
			// appends. The shelf passed in was built before Add was called, so its own nodes are
			// added to Node before these fixed nodes.
			Shelf edgeShelf = Add(new Shelf(2, 4, 1, mustGenerateNodes: false));
			Node.endNodes[0] = Node.Add(new Node(2, 4, edgeShelf));
			edgeShelf = Add(new Shelf(2, 6, 1, mustGenerateNodes: false));
			Node.endNodes[1] = Node.Add(new Node(2, 6, edgeShelf));
			// This end node is built at (1, 2) but attached to the shelf at (2, 6).
			Node.endNodes[2] = Node.Add(new Node(1, 2, edgeShelf));
			edgeShelf = Add(new Shelf(11, 2, 2, mustGenerateNodes: false));
			Node.Add(new Node(11, 2, edgeShelf));
			Node.startNodes[0] = Node.Add(new Node(12, 2, edgeShelf));
			edgeShelf = Add(new Shelf(11, 4, 2, mustGenerateNodes: false));
			Node.Add(new Node(11, 4, edgeShelf));
			Node.startNodes[1] = Node.Add(new Node(12, 4, edgeShelf));
			edgeShelf = Add(new Shelf(11, 6, 2, mustGenerateNodes: false));
			Node.Add(new Node(11, 6, edgeShelf));
			Node.startNodes[2] = Node.Add(new Node(12, 6, edgeShelf));
		}
		all.Add(shelf);
		return shelf;
	}

	public static void Clear()
	{
		if (all != null)
		{
			for (int i = 0; i < all.Count; i++)
			{
				all[i] = null;
			}
			all = null;
		}
	}
}
