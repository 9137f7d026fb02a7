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
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < 3; i++) {
			if (CarrotBox.gadgetLevels[i] > num) {
				num = CarrotBox.gadgetLevels[i];
				num2 = 1;
			} else if (CarrotBox.gadgetLevels[i] == num) {
				num2++;
			}
		}
		switch (num2) {
		case 0:
		case 3:
			if (num >= 3) {
				this.boxType = CARROT_BOX_TYPE.COINS;
				num = 0;
			} else {
				num++;
			}
			this._target = UnityEngine.Random.Range (0, 3);
			break;
		case 1:
			if (UnityEngine.Random.value > 0.5f) {
				for (int j = 0; j < 3; j++) {
					if (CarrotBox.gadgetLevels[j] < num) {
						this._target = j;
						break;
					}
				}
			} else {
				for (int k = 2; k >= 0; k--) {
					if (CarrotBox.gadgetLevels[k] < num) {
						this._target = k;
						break;
					}
				}
			}
			break;
		case 2:
			for (int l = 0; l < 3; l++) {
				if (CarrotBox.gadgetLevels[l] < num) {
					this._target = l;
					break;
				}
			}
			break;
		}
		return num;
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		this._healthMax = (this._health = 10.5f);
		this.animLength [2] = 0.666666663f;
		this.anim [JumpEnemy._animName [2]].speed = this.anim [JumpEnemy._animName [2]].length / this.animLength [2];
		this.animLength [6] = 0.666666663f;
		this.anim [JumpEnemy._animName [6]].speed = this.anim [JumpEnemy._animName [6]].length / this.animLength [6];
		this._back = true;
		int i = 0;
		while (i < this.glows.Length) {
			this.glows [i].SetActive (false);
			i++;
		}
		this._target = UnityEngine.Random.Range (0, 3);
	}
	
	/// <summary>
	/// Gets the collider.
	/// </summary>
	/// <returns>The collider.</returns>
	public override Box _GetCollider ()
	{
		return new Box (new Vector2 (base.transform.position.x - 0.4f * CONST.CELL_RADIUS, base.transform.position.y), new Vector2 (base.transform.position.x + 0.2f * CONST.CELL_RADIUS, base.transform.position.y + 1.2f * CONST.CELL_RADIUS));
	}
	
	/// <summary>
	/// Determines whether this instance can attack.
	/// </summary>
	/// <returns><c>true</c> if this instance can attack; otherwise, <c>false</c>.</returns>
	override protected bool CanAttack ()
	{
		return this._nextNode == Node.endNodes [3];
	}
	
	/// <summary>
	/// Changes the state.
	/// </summary>
	override protected void ChangeState ()
	{
		if (this.smr == null) {
			return;
		}
		Mesh mesh = UnityEngine.Object.Instantiate<Mesh> (this.smr.sharedMesh);
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < uv.Length; i++) {
			if (i > 7) {
				uv [i] += new Vector2 (0.497f, -0.069f);
			} else {
				uv [i] += Vector2.right * 0.25f;
			}
		}
		mesh.uv = uv;
		this.smr.sharedMesh = mesh;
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
		int target = this.SelectTargeet ();
		this._back = false;
		this._phase = JUMP_ENEMY_PHASE.MOVE_IN_CELL;
		Vector3 localScale = base.transform.localScale;
		localScale.x *= -1f;
		base.transform.localScale = localScale;
		this._currentNode = this._nextNode;
		this.NextPhase (false);
		Mesh mesh = this.box.mesh;
		Vector2[] uv = mesh.uv;
		Debug.Log (this.boxType);
		if (this.boxType != CARROT_BOX_TYPE.COINS) {
			for (int i = 0; i < 4; i++) {
				uv [i] += new Vector2 (1f, 1f);
			}
			this.glows [this._target].SetActive (true);
		}
		mesh.uv = uv;
		this.box.mesh = mesh;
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
		if (!this._back && anim >= 2 && anim <= 5) {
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
		base.StartDeath (false);
		if (!this._back) {
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject> (Prefabs.fertelizerEffect [3]);
			Vector3 position = this.box.transform.position;
			position.z = -7f;
			gameObject.transform.position = position;
		}
		int i = 0;
		while (i < this.glows.Length) {
			this.glows [i].SetActive (false);
			i++;
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		CarrotBox.all.Add (this);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		CarrotBox.all.Remove (this);
	}
	
	/// <summary>
	/// Unique in session.
	/// </summary>
	public static void Reset ()
	{
		CarrotBox.takenBox.Clear ();
		CarrotBox.gadgetLevels = new int[3];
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
		CarrotBox.takenBox.Add (this.boxType);
		switch (this.boxType) {
		case CARROT_BOX_TYPE.COINS:
			GameLogic.TakeBonus(BONUS_TYPE.COIN_SILVER);
			break;
		case CARROT_BOX_TYPE.GADGET:
			if (++CarrotBox.gadgetLevels[this._target] > 3) {
				CarrotBox.gadgetLevels[this._target] = 3;
			}
			GameLogic.TakeGadget((this._target != 2) ? (this._target + 1) : 0);
			break;
		}
		GameLogic.AddPoints (400, "REACH CARROT");
	}
	
	/// <summary>
	/// Starts the retire.
	/// </summary>
	public override void StartRetire ()
	{
		this._retireStarted = false;
	}
}
