/*
 * Spawns short-lived comic-style sprite popups at a position and merges clashing popups spawned in
 * the same frame. Appearance builds each instance and uses two static fields, shared by all
 * instances, to remember the first popup of the current frame. Within one frame, an UNKNOWN popup
 * gives way to SMASHED, GODLIKE, CLINK or POW, whichever order they arrive in. Each surviving
 * instance then scales, drifts and spins in LateUpdate until Awake's timed destroy removes it.
 */
using UnityEngine;
public enum COMICS_TEXT {
    UNKNOWN,
    CLINK,
    SMASHED,
    GODLIKE,
    NICE,
    HEADSHOT,
    POW,
    KABOOM,
    SEEDS,
    FREEZE,
    STUN,
    COINS_SILVER,
    COINS_GOLD,
    POISON,
    ROCKS,
    FLASH
}
public class ComicsText : MonoBehaviour {
    private float _rotation;
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    public void Awake() {
        // Every popup removes itself 1.05 seconds after creation, whether or not it moved.
        Destroy(gameObject, 1.05f);
    }
    private static int _prevFrameCount = -1;    
    private static ComicsText _prev;
    private COMICS_TEXT type = COMICS_TEXT.UNKNOWN;
    public Vector3 _position = Vector3.zero;
    public void LateUpdate() {
        // The factors multiply the current scale again on every frame, so the scale change
        // compounds over the popup's lifetime.
        var scale = transform.localScale * CONST.CHARACTER_SIZE_MULTIPLIER;
        scale.x *= _ls.x;
        scale.y *= _ls.y;
        transform.localScale = scale;
        // _position is the spawn-time local position, so the popup moves by that same offset on
        // every frame.
        transform.localPosition += _position;
        transform.Rotate(Vector3.forward * _rotation);
    }
    private Vector3 _ls = new Vector3(0.25f, 0.5f, 1);
    public static void Appearance(Vector2 position, COMICS_TEXT index) {
        Appearance(position, index, 0);
    }
    public static void Appearance(Vector2 position, COMICS_TEXT index, float rotation) {
        var instance = Instantiate(Prefabs.comicsTextPrefab);
        instance.transform.parent = Enemies.GetTransform();
        // Only x and y come from the caller; z is fixed at -8.1.
        instance.transform.position = new Vector3(position.x, position.y, -8.1f);
        instance._position = instance.transform.localPosition;
        instance._rotation = rotation;
        instance.type = index;
        // The enum value is the array index, so sprites needs an entry for each value up to the
        // one requested.
        instance.spriteRenderer.sprite = instance.sprites[(int)index];
        // The first popup in a new frame, or after the previous one was destroyed, becomes the
        // frame's reference and is kept.
        if (_prev == null
        || _prevFrameCount < Time.frameCount
        ) {
            _prev = instance;
            _prevFrameCount = Time.frameCount;
        }
        else if (_prev.type == COMICS_TEXT.UNKNOWN
        && instance.type == COMICS_TEXT.SMASHED
        ) {
            // For example, UNKNOWN then SMASHED in frame 10: UNKNOWN is destroyed and SMASHED
            // becomes the reference.
            Destroy(_prev.gameObject);
            _prev = instance;
        }
        else if (_prev.type == COMICS_TEXT.SMASHED
        && instance.type == COMICS_TEXT.UNKNOWN
        ) {
            // An UNKNOWN arriving after SMASHED in the same frame is discarded.
            Destroy(instance.gameObject);
        }
        else if (_prev.type == COMICS_TEXT.UNKNOWN
        && instance.type == COMICS_TEXT.GODLIKE
        ) {
            Destroy(_prev.gameObject);
            _prev = instance;
        }
        else if (_prev.type == COMICS_TEXT.GODLIKE
        && instance.type == COMICS_TEXT.UNKNOWN
        ) {
            Destroy(instance.gameObject);
        }
        else if (_prev.type == COMICS_TEXT.UNKNOWN
        && instance.type == COMICS_TEXT.CLINK
        ) {
            Destroy(_prev.gameObject);
            _prev = instance;
        }
        else if (_prev.type == COMICS_TEXT.CLINK
        && instance.type == COMICS_TEXT.UNKNOWN
        ) {
            Destroy(instance.gameObject);
        }
        else if (_prev.type == COMICS_TEXT.UNKNOWN
        && instance.type == COMICS_TEXT.POW
        ) {
            Destroy(_prev.gameObject);
            _prev = instance;
        }
        else if (_prev.type == COMICS_TEXT.POW
        && instance.type == COMICS_TEXT.UNKNOWN
        ) {
            // Any pair not matched above keeps both popups.
            Destroy(instance.gameObject);
        }
    }
}
