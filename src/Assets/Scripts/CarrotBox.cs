using TorreNor;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The type of Carrot Box.
/// </summary>
public class CarrotBox : JumpEnemy
{
	/// <summary>
	/// The static boxes.
	/// </summary>
	public static List<CARROT_BOX_TYPE> takenBox = new List<CARROT_BOX_TYPE>();
	
	/// <summary>
	/// The gadget levels.
	/// </summary>
	public static int[] gadgetLevels = new int[3];
	
	/// <summary>
	/// Instances.
	/// </summary>
	public static List<CarrotBox> all = new List<CarrotBox>();
	
	/// <summary>
	/// The glows.
	/// </summary>
	public GameObject[] glows;
	
	/// <summary>
	/// The box.
	/// </summary>
	public MeshFilter box;
	
	/// <summary>
	/// The type of the box.
	/// </summary>
	public CARROT_BOX_TYPE boxType = CARROT_BOX_TYPE.NO;
	
	/// <summary>
	/// Selects the targeet.
	/// </summary>
	/// <returns>The targeet.</returns>
	private int SelectTargeet()
	{
		// Finds the highest gadget level and how many gadgets share it. All levels start at 0, so
		// equal levels give count 3, never 0.
		int maxLevel = 0;
		int maxCount = 0;
		for (int i = 0; i < 3; i++) {
			if (gadgetLevels[i] > maxLevel) {
				maxLevel = gadgetLevels[i];
				maxCount = 1;
			} else if (gadgetLevels[i] == maxLevel) {
				maxCount++;
			}
		}
		// All equal: at level 3 or more the box becomes coins; otherwise a random target is
		// chosen. One leader: the first or last lower gadget is picked at random. Two leaders: the
		// single lower one is picked, so {2,1,2} targets 1.
		switch (maxCount) {
		case 0:
		case 3:
			if (maxLevel >= 3) {
				boxType = CARROT_BOX_TYPE.COINS;
				maxLevel = 0;
			} else {
				maxLevel++;
			}
			_target = Random.Range (0, 3);
			break;
		case 1:
			if (Random.value > 0.5f) {
				for (int j = 0; j < 3; j++) {
					if (gadgetLevels[j] < maxLevel) {
						_target = j;
						break;
					}
				}
			} else {
				for (int k = 2; k >= 0; k--) {
					if (gadgetLevels[k] < maxLevel) {
						_target = k;
						break;
					}
				}
			}
			break;
		case 2:
			for (int l = 0; l < 3; l++) {
				if (gadgetLevels[l] < maxLevel) {
					_target = l;
					break;
				}
			}
			break;
		}
		return maxLevel;
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		_healthMax = _health = 10.5f;
		// Clips 2 and 6 run at a fixed 0.667 seconds.
		animLength [2] = 0.666666663f;
		anim [_animName [2]].speed = anim [_animName [2]].length / animLength [2];
		animLength [6] = 0.666666663f;
		anim [_animName [6]].speed = anim [_animName [6]].length / animLength [6];
		_back = true;
		int i = 0;
		while (i < glows.Length) {
			glows [i].SetActive (false);
			i++;
		}
		// Provisional target; StartAttack picks again.
		_target = Random.Range (0, 3);
	}
	
	/// <summary>
	/// Gets the collider.
	/// </summary>
	/// <returns>The collider.</returns>
	public override Box _GetCollider ()
	{
		return new Box (new Vector2 (transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y), new Vector2 (transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 1.2f * CONST.CELL_RADIUS));
	}
	
	/// <summary>
	/// Determines whether this instance can attack.
	/// </summary>
	/// <returns><c>true</c> if this instance can attack; otherwise, <c>false</c>.</returns>
	override protected bool CanAttack ()
	{
		return _nextNode == Node.endNodes [3];
	}
	
	/// <summary>
	/// Changes the state.
	/// </summary>
	override protected void ChangeState ()
	{
		if (smr == null) {
			return;
		}
		Mesh mesh = Instantiate (smr.sharedMesh);
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < uv.Length; i++) {
			// Vertices 0–7 shift a quarter right; the rest take the body offset.
			if (i > 7) {
				uv [i] += new Vector2 (0.497f, -0.069f);
			} else {
				uv [i] += Vector2.right * 0.25f;
			}
		}
		mesh.uv = uv;
		smr.sharedMesh = mesh;
	}
	
	/// <summary>
	/// Determines whether this instance can eat.
	/// </summary>
	/// <returns><c>true</c> if this instance can eat; otherwise, <c>false</c>.</returns>
	public override bool CanEat ()
	{
		return false;
	}
	
	/// <summary>
	/// Pumpkins the collide.
	/// </summary>
	/// <returns><c>true</c>, if collide was pumpkined, <c>false</c> otherwise.</returns>
	/// <param name="node">Node.</param>
	public override bool PumpkinCollide (Node node)
	{
		return false;
	}
	
	/// <summary>
	/// Starts the attack.
	/// </summary>
	override protected void StartAttack ()
	{
		// Must run before the box UVs are set, since it can switch boxType to COINS.
		SelectTargeet ();
		_back = false;
		_phase = JUMP_ENEMY_PHASE.MOVE_IN_CELL;
		Vector3 localScale = transform.localScale;
		localScale.x *= -1f;
		transform.localScale = localScale;
		_currentNode = _nextNode;
		NextPhase (false);
		// MeshFilter.mesh gives this renderer its own mesh instance, so the edit does not reach
		// other boxes.
		Mesh mesh = box.mesh;
		Vector2[] uv = mesh.uv;
		Debug.Log (boxType);
		if (boxType != CARROT_BOX_TYPE.COINS) {
			for (int i = 0; i < 4; i++) {
				uv [i] += new Vector2 (1f, 1f);
			}
			// Needs at least three glows, because _target ranges 0–2.
			glows [_target].SetActive (true);
		}
		mesh.uv = uv;
		box.mesh = mesh;
	}
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="anim">Animation.</param>
	/// <param name="time">Time.</param>
	/// <param name="blend">If set to <c>true</c> blend.</param>
	override protected float PlayAnim (int anim, float time, bool blend)
	{
		// When not going back, clips 2–5 map to their carrying versions 6–9.
		if (!_back && anim >= 2 && anim <= 5) {
			anim += 4;
		}
		return base.PlayAnim (anim, time, blend);
	}
	
	/// <summary>
	/// Starts the death.
	/// </summary>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	override protected void StartDeath (bool burn)
	{
		// Burn is always passed as false.
		base.StartDeath (false);
		if (!_back) {
			// The effect appears only for a box that was carried.
			GameObject effect = Instantiate (Prefabs.fertelizerEffect [3]);
			Vector3 position = box.transform.position;
			position.z = -7f;
			effect.transform.position = position;
		}
		int i = 0;
		while (i < glows.Length) {
			glows [i].SetActive (false);
			i++;
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		all.Add (this);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		all.Remove (this);
	}
	
	/// <summary>
	/// Unique in session.
	/// </summary>
	public static void Reset ()
	{
		// The static lists and levels outlive instances and must be cleared per session.
		takenBox.Clear ();
		gadgetLevels = new int[3];
	}
	
	/// <summary>
	/// Gets the type.
	/// </summary>
	/// <returns>The type.</returns>
	private static CARROT_BOX_TYPE GetType ()
	{
		return CARROT_BOX_TYPE.GADGET;
	}
	
	/// <summary>
	/// Occurs when reach.
	/// </summary>
	public void Reach ()
	{
		// Every reach is recorded, including NO.
		takenBox.Add (boxType);
		switch (boxType) {
		case CARROT_BOX_TYPE.COINS:
			GameLogic.TakeBonus(BONUS_TYPE.COIN_SILVER);
			break;
		case CARROT_BOX_TYPE.GADGET:
			// Levels cap at 3. Target 0 gives gadget 1, target 1 gives 2, and target 2 gives 0.
			if (++gadgetLevels[_target] > 3) {
				gadgetLevels[_target] = 3;
			}
			GameLogic.TakeGadget((_target != 2) ? (_target + 1) : 0);
			break;
		}
		// Points are granted whatever the box type.
		GameLogic.AddPoints (400, "REACH CARROT");
	}
	
	/// <summary>
	/// Starts the retire.
	/// </summary>
	public override void StartRetire ()
	{
		_retireStarted = false;
	}
}
