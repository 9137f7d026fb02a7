using System.Collections.Generic;

// A cell of a shelf that enemies walk on. shelfNodes[t] holds the next nodes on the
// cheapest ways to endNodes[t]: 0 and 1 are the fertilizers, 2 the top plant, 3 the boss
// (for back-walkers, who go right). A step goes one column on, to the same shelf (walk)
// or to another shelf at most two rows up or down (jump).
public class Node
{
	private const int WALK_COST = 2;

	private const int JUMP_COST = 3;

	private const int MAX_JUMP_ROWS = 2;

	public int x;

	public int y;

	public Shelf shelf;

	public bool isBusy;

	public List<Node>[] shelfNodes = new List<Node>[4];

	public static List<Node> all = new List<Node>();

	public static Node[] startNodes = new Node[6];

	public static Node[] endNodes = new Node[4];

	public Node(int x, int y, Shelf shelf)
	{
		this.x = x;
		this.y = y;
		this.shelf = shelf;
		for (int i = 0; i < shelfNodes.Length; i++)
		{
			shelfNodes[i] = new List<Node>();
		}
	}

	public static Node Add(Node node)
	{
		Node old = Find(node.x, node.y);
		if (old != null)
		{
			return old;
		}
		all.Add(node);
		return node;
	}

	public static void Clear()
	{
		all = new List<Node>();
		startNodes = new Node[6];
		endNodes = new Node[4];
	}

	public static void Analyze()
	{
		if (endNodes[0] == null)
		{
			return;
		}
		endNodes[3] = Find(11, 4);
		for (int target = 0; target < 4; target++)
		{
			FindWays(target);
		}
		// Back-walkers start at the left end of the rows where the others start.
		for (int i = 0; i < 3; i++)
		{
			Node start = null;
			foreach (Node node in all)
			{
				if (node.y == startNodes[i].y && (start == null || Rank(node) < Rank(start)))
				{
					start = node;
				}
			}
			startNodes[3 + i] = start;
		}
	}

	private static int Rank(Node node)
	{
		return node.x + (node.shelfNodes[3].Count > 0 ? 0 : 1000);
	}

	private static Node Find(int x, int y)
	{
		foreach (Node node in all)
		{
			if (node.x == x && node.y == y)
			{
				return node;
			}
		}
		return null;
	}

	private static void FindWays(int target)
	{
		Node end = endNodes[target];
		int dir = (target < 3) ? (-1) : 1;
		List<Node> nodes = new List<Node>(all);
		nodes.Sort((a, b) => dir * (b.x - a.x));
		Dictionary<Node, int> cost = new Dictionary<Node, int>();
		if (end != null)
		{
			cost[end] = 0;
		}
		foreach (Node node in nodes)
		{
			List<Node> ways = node.shelfNodes[target];
			ways.Clear();
			if (node == end)
			{
				continue;
			}
			int best = int.MaxValue;
			foreach (Node next in nodes)
			{
				// JumpEnemy attacks only after a jump, so the end is entered from another shelf.
				if (next.x != node.x + dir || System.Math.Abs(next.y - node.y) > MAX_JUMP_ROWS || !cost.ContainsKey(next) || (next == end && next.shelf == node.shelf))
				{
					continue;
				}
				int value = cost[next] + ((next.shelf == node.shelf) ? WALK_COST : JUMP_COST);
				if (value < best)
				{
					best = value;
					ways.Clear();
				}
				if (value == best)
				{
					ways.Add(next);
				}
			}
			if (ways.Count > 0)
			{
				cost[node] = best;
			}
		}
	}
}
