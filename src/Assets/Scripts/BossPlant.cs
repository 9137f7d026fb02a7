/*
 * Boss enemy that holds a captive plant or frog in a cage. Start reads the boss health and type
 * from GameLogic, spawns the matching prefab as a child, positions it for that type and sets the
 * cage texture to its starting frame. ApplyDamage forwards the damage, then compares the remaining
 * health fraction with two descending threshold tables. Crossing the next _percent entry changes
 * the cage frame and plays a hit effect; crossing the next _percentEffect entry plays the effect
 * alone, unless the cage step already played it on this hit. At zero health the cage is hidden,
 * the captive plays its victory animation and a fertilizer effect spawns.
 */
using UnityEngine;

public class BossPlant : DefaultBoss
{
    public Material cageMat;
    public Transform effect;
    public GameObject cage;

    MonoBehaviour _plant;
    int _dmg = 0;
    /// <summary>
    /// Health fractions at which the cage frame steps. _dmg is the index of the next threshold to
    /// cross.
    /// </summary>
    float[] _percent = { 0.66f, 0.3f, 0.0f };

    /// <summary>
    /// Fractions for the extra hit effect, one per 20% of health lost. _dmgEffect is the index of
    /// the next one.
    /// </summary>
    float[] _percentEffect = { 1.0f, 0.8f, 0.6f, 0.4f, 0.2f, 0.0f };
    int _dmgEffect = 0;

    public override void Start()
    {
        base.Start();
        _healthMax = _health = GameLogic.GetBossHealth(GameLogic.bossType);
        switch (GameLogic.bossType)
        {
            case BOSS_TYPE.TOMATO:
                _plant = Instantiate(Prefabs.plantPrefabs[3]);
                // The tomato boss changes its cage sooner: at below 99% health, and again below
                // 50%.
                _percent[0] = 0.99f;
                _percent[1] = 0.5f;
                break;
            case BOSS_TYPE.CORN:
                _plant = Instantiate(Prefabs.plantPrefabs[6]);
                break;
            case BOSS_TYPE.EGGPLANT:
                _plant = Instantiate(Prefabs.plantPrefabs[9]);
                break;
            case BOSS_TYPE.PUMPKIN:
                _plant = Instantiate(Prefabs.plantPrefabs[2]);
                break;
            case BOSS_TYPE.CUCUMBER:
                _plant = Instantiate(Prefabs.plantPrefabs[4]);
                break;
            case BOSS_TYPE.PEPPER:
                _plant = Instantiate(Prefabs.plantPrefabs[5]);
                break;
            case BOSS_TYPE.PEAS:
                _plant = Instantiate(Prefabs.plantPrefabs[1]);
                break;
            case BOSS_TYPE.FROGGY:
                _plant = Instantiate(Prefabs.frog);
                // The frog's own behaviour is switched off, so it only serves as a display inside
                // the cage.
                _plant.enabled = false;
                break;
        }
        if (_plant != null)
        {
            _plant.transform.parent = transform;
            switch (GameLogic.bossType)
            {
                case BOSS_TYPE.CUCUMBER:
                    _plant.transform.localPosition = new Vector3(0.12f, 0.52f, 0.0f);
                    _plant.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
                    break;
                case BOSS_TYPE.CORN:
                    _plant.transform.localPosition = new Vector3(0.05f, 0.45f, 0.0f);
                    _plant.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
                    break;
                case BOSS_TYPE.EGGPLANT:
                    _plant.transform.localPosition = new Vector3(0f, 0.2f, 0.28f);
                    _plant.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    break;
                case BOSS_TYPE.FROGGY:
                    _plant.transform.localPosition = new Vector3(-0.01f, 0.2f, 0.30f);
                    _plant.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                    break;
                default:
                    _plant.transform.localPosition = new Vector3(-0.01f, 0.45f, 0.0f);
                    _plant.transform.localScale = new Vector3(-0.5f, 0.5f, 1.0f);
                    break;
            }
            // Every captive except the frog is cast to BasePlant, and its glow object is removed.
            if (GameLogic.bossType != BOSS_TYPE.FROGGY)
                Destroy(((BasePlant)_plant).glow);
        }
        // Starting cage frame. ApplyDamage moves the offset to (0.5, 0.5) on the first step and to
        // (0, 0) on later steps.
        cageMat.mainTextureOffset = new Vector2(0.0f, 0.5f);
    }

    public override void ApplyDamage(float value, bool burn)
    {
        // Because && binds tighter than ||, this reads as: already dead, OR (game ended AND value
        // below 10000). After the end, only a hit of at least 10000 gets through.
        if (_health <= 0.0f || GameLogic.isEnd && value < 10000.0f) return;
        // burn is always passed as false, so the boss never takes burn damage.
        base.ApplyDamage(value, false);
        var effectFound = true;

        // At most one threshold is crossed per hit. For example, a single hit from 100% to 20%
        // only moves _dmg from 0 to 1; the next hit moves it on, because 0.2 < 0.3.
        if (_dmg < _percent.Length && _health / _healthMax < _percent[_dmg])
        {
            _dmg++;
            cageMat.mainTextureOffset = Vector2.one * (_dmg == 1 ? 0.5f : 0.0f);
            Transform go = Instantiate(effect);
            go.parent = transform;
            go.localPosition = new Vector3(0.0f, 0.62f, 0.0f);
            // After local placement, the effect is pulled 8.6 units along -z in world space.
            go.position -= Vector3.forward * 8.6f;
            CameraDebug.Shake();
            ComicsText.Appearance(GetCollider().center - Vector2.right * CONST.CELL_SIZE.x * 0.75f, COMICS_TEXT.CLINK, 30.0f);
            // Tells the second block that the effect has already been played for this hit.
            effectFound = false;
        }

        // This table also advances by at most one entry per hit, whether or not the effect plays.
        if (_dmgEffect < _percentEffect.Length && (_health / _healthMax < _percentEffect[_dmgEffect]))
        {
            _dmgEffect++;
            if (effectFound)
            {
                Transform go = Instantiate(effect);
                go.parent = transform;
                go.localPosition = new Vector3(0.0f, 0.62f, 0.0f);
                go.position -= Vector3.forward * 8.6f;
                CameraDebug.Shake();
                ComicsText.Appearance(GetCollider().center - Vector2.right * CONST.CELL_SIZE.x * 0.75f, COMICS_TEXT.CLINK, 30.0f);
            }
        }

        if (_health <= 0.0f)
        {
            cage.SetActive(false);
            switch (GameLogic.bossType)
            {
                case BOSS_TYPE.EGGPLANT:
                    // The eggplant keeps its scale but is moved down. Every other captive is
                    // scaled up to 0.8, keeping the mirrored x.
                    _plant.transform.localPosition = new Vector3(0.17f, 0f, 0.30f);
                    break;
                default:
                    _plant.transform.localScale = new Vector3(-0.8f, 0.8f, 1.0f);
                    break;
            }
            if (GameLogic.bossType != BOSS_TYPE.FROGGY)
                ((BasePlant)_plant).Victory();
            else
            {
                _plant.transform.localPosition = new Vector3(-0.01f, 0f, 0.30f);
                ((Frog)_plant).anim.Play("victory");
            }

            GameObject go = Instantiate(Prefabs.fertelizerEffect[2]);
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0.0f, 0.62f, 0.0f);
            go.transform.position -= Vector3.forward * 8.6f;
            CameraDebug.Shake();
        }
    }

    /// <summary>
    /// Collision box 1.3 cell radii wide, centred on the boss x, rising 1.5 cell radii from the
    /// boss y.
    /// </summary>
    public override TorreNor.Box _GetCollider()
    {
        return new TorreNor.Box(new Vector2(transform.position.x - 0.65f * CONST.CELL_RADIUS, transform.position.y),
                             new Vector2(transform.position.x + 0.65f * CONST.CELL_RADIUS, transform.position.y + 1.5f * CONST.CELL_RADIUS));
    }
}
