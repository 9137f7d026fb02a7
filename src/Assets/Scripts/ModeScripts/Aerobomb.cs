/*
 * Airborne bomb. Activation spawns an effect, shakes the camera and destroys the parent object.
 * Damage and the comic text happen only before game end.
 */
using UnityEngine;

public class Aerobomb : AeroBase {
	protected override void Activate(bool notGameOver) {
		GameObject exp = (GameObject)GameObject.Instantiate(Prefabs.fertelizerEffect[4]);
		exp.transform.parent = transform.parent.parent;
		exp.transform.position = transform.position - Vector3.forward * 0.1f;
		if (notGameOver) {
			ComicsText.Appearance(transform.position, COMICS_TEXT.KABOOM);
			Boom.MakeDamage(transform.position, 3 * CONST.CELL_RADIUS, 12.1f, true);
		}
		CameraDebug.Shake();
        Destroy(transform.parent.gameObject);
	}
}
