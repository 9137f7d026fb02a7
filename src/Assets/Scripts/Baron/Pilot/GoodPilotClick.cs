/*
 * Turns a press on a pilot's hit box into its bomb attack. The component then removes itself, so
 * each pilot reacts only once and never while the game is paused or over.
 */
using UnityEngine;
using TorreNor;

public class GoodPilotClick : InputElementBase
{
	public GoodPilotBase owner;

	public override PRIORITY priority {
		get {
			return PRIORITY.BONUS;
		}
	}

	public override InputElementBase Press(Vector2 position)
	{
		if(base.Press(position) == null || GameLogic.isPause || GameLogic.isEnd) return null;
		if(HitTest(position)) {
			Activate();
			return this;
		}
		return null;
	}
	
	protected bool HitTest(Vector2 position)
	{
		Box hit = owner.GetCollider();
		return hit.IsIn(position);
	}
	
	protected virtual void Activate()
	{
		owner.StartAttack();
		Destroy(this);
	}
}
