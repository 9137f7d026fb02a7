/*
 * Airborne crate. Activation drops a Bonus just behind it (only while the game isn't over), plays
 * an effect and destroys the parent object.
 */
using UnityEngine;

public class Aerobox : AeroBase {

	public Bonus bonusPrefab;

	protected override void Activate(bool notGameOver) {
		if (notGameOver) {
			Bonus bonus = (Bonus)Instantiate(bonusPrefab);
			bonus.transform.position = transform.position + 0.2f * Vector3.forward;
			bonus.transform.parent = transform.parent.parent;
		}
		GameObject exp = (GameObject)GameObject.Instantiate(Prefabs.fertelizerEffect[3]);
		exp.transform.parent = transform.parent.parent;
		exp.transform.position = transform.position;

        Destroy(transform.parent.gameObject);
	}
}
