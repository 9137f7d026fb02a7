using System.Collections.Generic;
using UnityEngine;

// Draw order of flying things and of items lying on the shelves among the walking enemies
// (JumpEnemy sorts those by row): each frame an object's z is put between the walkers of the rows
// above and below it. The object that runs it is made on the first Add.
public class EnemyDepthSort : MonoBehaviour
{
	private static EnemyDepthSort _this;

	private static List<Transform> _flies = new List<Transform>();

	private static List<BaseEnemy> _items = new List<BaseEnemy>();

	public static void AddFly(Transform fly)
	{
		_flies.Add(fly);
		Run();
	}

	public static void RemoveFly(Transform fly)
	{
		_flies.Remove(fly);
	}

	public static void AddItem(BaseEnemy item)
	{
		_items.Add(item);
		Run();
	}

	public static void RemoveItem(BaseEnemy item)
	{
		_items.Remove(item);
	}

	private static void Run()
	{
		if (_this == null)
		{
			_this = new GameObject("EnemyDepthSort").AddComponent<EnemyDepthSort>();
		}
	}

	public void LateUpdate()
	{
		foreach (Transform fly in _flies)
		{
			if (fly != null)
			{
				SetDepth(fly, PathClass.CellCenterYToY(fly.position.y));
			}
		}
		foreach (BaseEnemy item in _items)
		{
			if (item != null)
			{
				SetDepth(item.transform, item.GetY());
			}
		}
	}

	private static void SetDepth(Transform target, float y)
	{
		int count = 0;
		foreach (JumpEnemy enemy in JumpEnemy.all)
		{
			if (enemy.GetY() <= y)
			{
				count++;
			}
		}
		Vector3 position = target.position;
		position.z = 0.05f - 0.1f * count;
		target.position = position;
	}
}
