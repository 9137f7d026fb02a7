/*
 * Runs one shooting plant through a timed cycle of idle, aim, attack and reload animations, using
 * the order of PLANT_PHASE values as its state machine. LateUpdate calls UpdatePhase each frame.
 * UpdatePhase adds to _time and calls NextPhase once the current phase's length in
 * param.phaseLength has run out. Aim moves an idle plant into aiming and Shot moves an aiming
 * plant into the attack, which spends ammo and spawns projectiles through MakeShot. An empty
 * magazine leads into reload, whose progress goes to ammoInfo, and each shot's point cost is
 * refunded by the first ImpactAmmo for its wave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Several per-plant tables below match the exact runtime type with GetType() == typeof(...), so a
/// subclass of a listed plant gets none of that plant's costs, refunds or bonuses.
/// </summary>
public class BasePlant : MonoBehaviour
{
    public const float SIZE = 0.8f;
    public Transform[] upgrade;
    public PlantParameter param;
    public Animation anim;
    /// <summary>
    /// Starts at NO, so the NextPhase call in Init steps the plant into its first real phase.
    /// </summary>
    protected PLANT_PHASE _phase = PLANT_PHASE.NO;
    /// <summary>
    /// Attack repeats still to play, counted down in the ATTACK_LOOP case of NextPhase.
    /// </summary>
    protected int _attackLoopCount = 0;
    /// <summary>
    /// Reload loops still to play; UpdateReload also reads it to place the reload bar.
    /// </summary>
    private int _reloadLoopCount = 0;
    /// <summary>
    /// The rectangle is relative to the plant's position; it spans x from -1.5 to +0.75 cell radii
    /// and y from -0.75 to +1.25 cell radii.
    /// </summary>
    protected Rect _hitRect = new Rect(-CONST.CELL_RADIUS * 1.5f, -CONST.CELL_RADIUS * 0.75f, CONST.CELL_RADIUS * 2.25f, CONST.CELL_RADIUS * 2);
    protected Vector2 _aimPosition = Vector2.zero;
    /// <summary>
    /// Set when Shot arrives during AIM_START, so the attack starts as soon as AIM_LOOP is reached.
    /// </summary>
    protected bool _mustShot = false;
    protected BubleText _buble;
    /// <summary>
    /// Raised on each paid shot; every projectile of one attack carries the same value.
    /// </summary>
    protected int _wave = 0;
    /// <summary>
    /// Seconds spent in the current phase; UpdatePhase subtracts each phase length instead of
    /// zeroing it, so overshoot carries into the next phase.
    /// </summary>
    protected float _time = 0f;
    protected int _upgradeValue = 0;

    /// <summary>
    /// Lets Shot show the reload reminder bubble once per cycle; it is reset when the cycle wraps
    /// back to IDLE.
    /// </summary>
    protected bool _canBuble = true;
    public AudioClip relSound;
    public GameObject glow;
    /// <summary>
    /// Number of gadgets taken, from 0 to 3; level n reads index n - 1 of the per-plant CONST
    /// tables.
    /// </summary>
    private int _gadgetLevel = 0;
    /// <summary>
    /// Waves whose refund has already been paid, so later hits of the same wave pay nothing.
    /// </summary>
    private List<int> _waves = new List<int>();
    public BaseAmmo ammo;
    public AmmoInfo ammoInfo;
    public Transform mouth;
    public Transform head_;
    protected float _chargeTime = 0f;
    protected float _maxChargeTime = 0f;
    protected int _ammoCount = 0;
    protected int _maxAmmoCount = 0;
    protected Material mat;
    public AudioClip deathSound;
    public AudioClip attackSound;
    protected ZeroZed _audio;
    /// <summary>
    /// -1 means not paused; otherwise it holds the clip time saved when a pause began, used to
    /// resume the same frame.
    /// </summary>
    private float _currentAnimPos = -1f;
    public GameObject[] gadgets;
    public UPGRADE_ENTITY upgradeEntity = UPGRADE_ENTITY.FERTILIZER;

    public PLANT_PHASE phase
    {
        get
        {
            return _phase;
        }
    }

    /// <summary>
    /// Animation clips set the phase lengths. The clips at indices 3 and 4 ("at" and "at_loop") are
    /// sped up or slowed down to last attackLoopPeriod; for example, a 0.5 s clip with a period of
    /// 1 s gets speed 0.5. Init then fills the magazine and enters the first phase.
    /// </summary>
    public virtual void Init()
    {
        for (int i = 0; i < 10; i++)
        {
            if (anim[_animName[i]] != null)
            {
                if (i == 4 || i == 3)
                {
                    param.phaseLength[i] = param.attackLoopPeriod;
                    anim[_animName[i]].speed = anim[_animName[i]].length / param.phaseLength[i];
                }
                else
                {
                    param.phaseLength[i] = anim[_animName[i]].length;
                }
            }
        }
        _ammoCount = param.ammoCount;
        AfterUpgrade();
        NextPhase();
    }

    public void Start()
    {
        // Every listed type loses d reload loops, with a floor of one loop; for example, a Tomato
        // with 3 loops gets Max(1, 3 - 4) = 1.
        if (Upgrade.IsAddDamage())
        {
            int d = 0;
            if (GetType() == typeof(SunflowerAG))
            {
                d = 2;
            }
            else if (GetType() == typeof(Tomato))
            {
                d = 4;
            }
            else if (GetType() == typeof(Corn))
            {
                d = 4;
            }
            else if (GetType() == typeof(Peas))
            {
                d = 2;
            }
            else if (GetType() == typeof(Cucumber))
            {
                d = 4;
            }
            else if (GetType() == typeof(Pumpkin))
            {
                d = 4;
            }
            else if (GetType() == typeof(Pepper))
            {
                d = 4;
            }
            param.reloadLoopCount = Mathf.Max(1, param.reloadLoopCount - d);
        }
    }

    public virtual void AfterUpgrade()
    {
        _upgradeValue = Upgrade.GetValue(upgradeEntity);
    }

    /// <summary>
    /// Plants in VICTORY never register hits; otherwise the point is tested against _hitRect
    /// relative to the plant.
    /// </summary>
    public virtual bool HitTest(Vector2 position)
    {
        if (_phase == PLANT_PHASE.VICTORY)
        {
            return false;
        }
        Vector2 p = new Vector2(position.x - transform.position.x, position.y - transform.position.y);
        return _hitRect.Contains(p);
    }

    /// <summary>
    /// Only IDLE through AIM_LOOP react. An idle plant starts aiming with a blended animation, and
    /// the aim point updates only if it is at least 1.2 cell radii to the right of the head point
    /// and at least 2 radii from it (squared distance compared with 4r²); otherwise the last target
    /// is kept.
    /// </summary>
    public virtual void Aim(Vector2 position)
    {
        if (_phase == PLANT_PHASE.VICTORY)
        {
            return;
        }
        if (_phase >= PLANT_PHASE.IDLE && _phase <= PLANT_PHASE.AIM_LOOP)
        {
            if (_phase == PLANT_PHASE.IDLE)
            {
                _time = 0;
                NextPhase(true);
            }
            Vector2 startPosition = new Vector2(transform.position.x, transform.position.y + CONST.CELL_RADIUS);
            if (position.x - startPosition.x >= CONST.CELL_RADIUS * 1.2f)
            {
                if ((position - startPosition).sqrMagnitude >= 4 * CONST.CELL_RADIUS * CONST.CELL_RADIUS)
                {
                    _aimPosition = position;
                }
            }
        }
    }

    /// <summary>
    /// In AIM_LOOP the attack starts at once. In AIM_START the request is stored in _mustShot, and
    /// during reload the plant only shows the reminder bubble and calls the tutorial.
    /// </summary>
    public virtual void Shot()
    {
        if (_phase == PLANT_PHASE.VICTORY)
        {
            return;
        }
        if (_phase >= PLANT_PHASE.AIM_START && _phase <= PLANT_PHASE.AIM_LOOP)
        {
            if (_phase == PLANT_PHASE.AIM_LOOP)
            {
                _time = 0;
                NextPhase(true);
            }
            else
            {
                _mustShot = true;
            }
        }
        if (_phase >= PLANT_PHASE.RELOAD_START && _phase < PLANT_PHASE.RELOAD_END)
        {
            if (_canBuble)
            {
                _buble = BubleText.Create(transform.position + new Vector3(0.3f, 0.6f), 4, 2.5f);
                _canBuble = false;
            }
            GameLogic.IntroTutorial();
        }
    }

    public virtual void Shot(bool quake)
    {
        Shot();
    }

    /// <summary>
    /// A paid shot costs points by plant type (Corn costs 200), and ImpactAmmo refunds the same
    /// amount on the first hit of that wave. Types not listed here pay nothing.
    /// </summary>
    public BaseAmmo MakeShot(bool spendPoints)
    {
        if (spendPoints)
        {
            _wave++;
            if (GetType() == typeof(SunflowerAG))
            {
                GameLogic.AddPoints(-15, "SUNFLOWER SHOT");
            }
            else if (GetType() == typeof(Tomato))
            {
                GameLogic.AddPoints(-65, "TOMATO SHOT");
            }
            else if (GetType() == typeof(Corn))
            {
                GameLogic.AddPoints(-200, "CORN SHOT");
            }
            else if (GetType() == typeof(Peas))
            {
                GameLogic.AddPoints(-20, "PEAS SHOT");
            }
            else if (GetType() == typeof(Cucumber))
            {
                GameLogic.AddPoints(-65, "CUCUMBER SHOT");
            }
            else if (GetType() == typeof(Pepper))
            {
                GameLogic.AddPoints(-100, "PEPPER SHOT");
            }
        }
        return MakeShot();
    }

    public virtual BaseAmmo MakeShot()
    {
        // The projectile starts at the mouth and is parented to the plant's parent, so it does not
        // move with the plant.
        BaseAmmo _am = Instantiate<BaseAmmo>(ammo);
        _am.transform.position = mouth.position;
        _am.transform.parent = (transform.parent);
        // Any shot from a plant other than Peas resets progress on the PEAS_AMMO achievement.
        if (!(this is Peas))
        {
            APvDZ_Progress.ResetParam(ACHIEVEMENT.PEAS_AMMO);
        }
        if (_gadgetLevel > 0)
        {
            if (GetType() == typeof(SunflowerAG))
            {
                _am._damage += CONST.SUNFLOWER_SECRET_ADD_DAMAGE[_gadgetLevel - 1];
            }
            else if (GetType() == typeof(Tomato))
            {
                _am._damage += CONST.TOMATO_SECRET_ADD_DAMAGE[_gadgetLevel - 1];
            }
            else if (GetType() == typeof(Corn))
            {
                _am._damage += CONST.CORN_SECRET_ADD_DAMAGE[_gadgetLevel - 1];
            }
            else if (GetType() == typeof(Peas))
            {
                _am._damage += CONST.PEAS_SECRET_ADD_DAMAGE[_gadgetLevel - 1];
            }
            else if (GetType() == typeof(Cucumber))
            {
                _am._damage += CONST.CUCUMBER_SECRET_ADD_DAMAGE[_gadgetLevel - 1];
            }
            else if (GetType() == typeof(Pumpkin))
            {
                _am._damage += CONST.PUMPKIN_SECRET_ADD_DAMAGE[_gadgetLevel - 1];
            }
            else if (GetType() == typeof(Pepper))
            {
                _am._damage += CONST.PEPPER_SECRET_ADD_DAMAGE[_gadgetLevel - 1];
            }
        }
        _am.wave = _wave;
        _am.plant = this;
        return _am;
    }

    /// <summary>
    /// Refunds the shot cost once per wave; for a Corn wave, the first hit returns 200 and later
    /// hits with that wave return nothing.
    /// </summary>
    public void ImpactAmmo(int wave)
    {
        if (_waves.Contains(wave))
        {
            return;
        }
        _waves.Add(wave);
        if (GetType() == typeof(SunflowerAG))
        {
            GameLogic.AddPoints(15, "SUNFLOWER HIT");
        }
        else if (GetType() == typeof(Tomato))
        {
            GameLogic.AddPoints(65, "TOMATO HIT");
        }
        else if (GetType() == typeof(Corn))
        {
            GameLogic.AddPoints(200, "CORN HIT");
        }
        else if (GetType() == typeof(Peas))
        {
            GameLogic.AddPoints(20, "PEAS HIT");
        }
        else if (GetType() == typeof(Cucumber))
        {
            GameLogic.AddPoints(65, "CUCUMBER HIT");
        }
        else if (GetType() == typeof(Pepper))
        {
            GameLogic.AddPoints(100, "PEPPER HIT");
        }
    }

    protected virtual void RotateHead()
    {
    }

    public virtual void LateUpdate()
    {
        // Upgrade visuals are hidden by scaling them to zero, the first below upgrade level 1 and
        // the second below level 2.
        if (upgrade != null && upgrade.Length > 0)
        {
            if (_upgradeValue < 1 && upgrade[0] != null)
                upgrade[0].localScale = Vector3.zero;
            if (_upgradeValue < 2 && upgrade[1] != null)
                upgrade[1].localScale = Vector3.zero;
        }
        if (_phase == PLANT_PHASE.VICTORY)
        {
            return;
        }
        // On pause, the clip time is saved once and the animation stopped; on resume, the same
        // clip is replayed from that time before phase timing continues.
        if (GameLogic.isPause && !GameLogic.isStartingLevel)
        {
            if (_currentAnimPos < 0f)
            {
                _currentAnimPos = anim[_animName[(int)_phase]].time;
                anim.Stop();
            }
            return;
        }
        RotateHead();
        if (_currentAnimPos >= 0)
        {
            anim.Play(_animName[(int)_phase]);
            anim[_animName[(int)_phase]].time = _currentAnimPos;
            _currentAnimPos = -1f;
        }
        UpdatePhase();
    }

    protected virtual void UpdatePhase()
    {
        _time += Time.deltaTime;
        if (_time >= param.phaseLength[(int)_phase])
        {
            _time -= param.phaseLength[(int)_phase];
            // Stepping back one phase before NextPhase's increment repeats the idle loop, and the
            // aim loop the same way when no shot is waiting.
            if (_phase == PLANT_PHASE.IDLE)
            {
                _phase = PLANT_PHASE.NO;
            }
            if (_phase == PLANT_PHASE.AIM_LOOP && !_mustShot)
            {
                _phase = PLANT_PHASE.AIM_START;
            }
            NextPhase();
        }
        UpdateReload();
    }

    /// <summary>
    /// The reload bar falls from 1 to 0 across the whole reload. For example, with start 0.5 s,
    /// loop 1 s, 2 loops and end 0.5 s (3 s in all), it reads 1 at the start, 0.833 when the first
    /// loop begins, 0.5 after it, 0.167 when the end phase begins and 0 when it finishes.
    /// </summary>
    protected void UpdateReload()
    {
        float fullLength = param.phaseLength[(int)PLANT_PHASE.RELOAD_START];
        fullLength += param.phaseLength[(int)PLANT_PHASE.RELOAD_LOOP] * param.reloadLoopCount;
        fullLength += param.phaseLength[(int)PLANT_PHASE.RELOAD_END];
        // Fraction of the current phase still remaining: 1 when the phase starts, 0 when it ends.
        float time = (param.phaseLength[(int)_phase] - _time) / param.phaseLength[(int)_phase];
        switch (_phase)
        {
            case PLANT_PHASE.RELOAD_START:
                if (ammoInfo != null)
                {
                    ammoInfo.Reload(1 - (1 - time) * (param.phaseLength[(int)PLANT_PHASE.RELOAD_START] / fullLength));
                }
                break;
            case PLANT_PHASE.RELOAD_LOOP:
                if (ammoInfo != null)
                {
                    ammoInfo.Reload((param.phaseLength[(int)PLANT_PHASE.RELOAD_END] + (_reloadLoopCount + time - 1) * param.phaseLength[(int)PLANT_PHASE.RELOAD_LOOP]) / fullLength);
                }
                break;
            case PLANT_PHASE.RELOAD_END:
                if (ammoInfo != null)
                {
                    ammoInfo.Reload((time * param.phaseLength[(int)PLANT_PHASE.RELOAD_END]) / fullLength);
                }
                break;
        }
    }

    private void NextPhase()
    {
        NextPhase(false);
    }

    /// <summary>
    /// Handles the phase that is ending, then adds one to _phase. A case that writes _phase forward
    /// skips a phase, and one that writes it backward repeats a loop.
    /// </summary>
    protected virtual void NextPhase(bool blend)
    {
        switch (_phase)
        {
            // The attack fires one paid shot, plus one unpaid shot per attack loop. With
            // attackLoopCount 3, the plant fires four projectiles that all share one wave; with 0
            // it jumps straight past the loop.
            case PLANT_PHASE.ATTACK:
                if (param.attackLoopCount > 0)
                {
                    _attackLoopCount = param.attackLoopCount;
                }
                else
                {
                    _phase = PLANT_PHASE.ATTACK_LOOP;
                }
                _ammoCount--;
                if (ammoInfo != null)
                {
                    ammoInfo.SetInfo(_ammoCount, param.ammoCount);
                }
                _mustShot = false;
                MakeShot(true);
                break;
            case PLANT_PHASE.ATTACK_LOOP:
                if (--_attackLoopCount > 0)
                {
                    _phase = PLANT_PHASE.ATTACK;
                }
                MakeShot();
                break;
            case PLANT_PHASE.RELOAD_START:
                // When reload loops are zero or the reload bonus is active, the loop phase is
                // skipped and the plant goes straight to RELOAD_END.
                if (param.reloadLoopCount > 0 && !Bonuses.isReload)
                {
                    _reloadLoopCount = param.reloadLoopCount;
                }
                else
                {
                    _phase = PLANT_PHASE.RELOAD_LOOP;
                }
                break;
            case PLANT_PHASE.RELOAD_LOOP:
                if (--_reloadLoopCount > 0 && !Bonuses.isReload)
                {
                    _phase = PLANT_PHASE.RELOAD_START;
                }
                else if (_buble != null)
                {
                    _buble.Hide();
                }
                break;
            case PLANT_PHASE.RELOAD_END:
                if (ammoInfo != null)
                {
                    ammoInfo.SetInfo(param.ammoCount, param.ammoCount);
                }
                break;
        }
        _phase++;
        // Landing on VICTORY here means RELOAD_END has just finished, so the cycle wraps to IDLE
        // with a full magazine.
        if (_phase == PLANT_PHASE.VICTORY)
        {
            _phase = PLANT_PHASE.IDLE;
            _ammoCount = param.ammoCount;
            _canBuble = true;
        }
        if (_phase == PLANT_PHASE.RELOAD_START)
        {
            // After an attack ends, the plant goes back to idle while ammo remains; only an empty
            // magazine starts a reload.
            if (_ammoCount > 0)
            {
                _phase = PLANT_PHASE.IDLE;
            }
            else
            {
                PlaySound(relSound);
                if (GameLogic.levelLocationNumber < 5)
                {
                    _buble = BubleText.Create(transform.position + new Vector3(0.3f, 0.6f), 4, 15);
                    _canBuble = false;
                }
                if (ammoInfo != null)
                {
                    ammoInfo.Reload(1);
                }
            }
        }
        // A shot stored during AIM_START skips the aim loop and goes straight into the attack.
        if (_phase == PLANT_PHASE.AIM_LOOP && _mustShot)
        {
            _mustShot = false;
            NextPhase();
            return;
        }
        // Zero-length phases, such as those with no clip, are passed through at once by recursion.
        if (param.phaseLength[(int)_phase] <= 0)
        {
            NextPhase(blend);
        }
        else
        {
            if (blend)
            {
                // The cross-fade lasts one eighth of the clip's playing time (speed × length ×
                // 0.125).
                anim.CrossFade(_animName[(int)_phase], anim[_animName[(int)_phase]].speed * anim[_animName[(int)_phase]].length * 0.125f);
            }
            else
            {
                anim.Play(_animName[(int)_phase]);
            }
            // Starts the clip at the carried-over time, scaled by the clip speed.
            anim[_animName[(int)_phase]].time = _time * anim[_animName[(int)_phase]].speed;
        }
    }

    /// <summary>
    /// Jumps straight into reload without NextPhase, so the loop count is set only when
    /// RELOAD_START ends.
    /// </summary>
    public virtual void StartReload()
    {
        _phase = PLANT_PHASE.RELOAD_START;
        _time = 0;
        anim.Play(_animName[(int)_phase]);
        PlaySound(relSound);
    }

    public virtual void ShowAim()
    {
        if (_phase != PLANT_PHASE.AIM_LOOP)
        {
            return;
        }
    }

    public virtual void SetInfo()
    {
        if (ammoInfo != null)
        {
            ammoInfo.SetInfo(param.ammoCount, param.ammoCount);
        }
    }

    /// <summary>
    /// Scales the plant to the cell size and subscribes ShowAim, which OnDestroy removes, then
    /// starts the cycle; the ammo display stays empty until SetInfo is called.
    /// </summary>
    public virtual void Awake()
    {
        transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * SIZE;
        CameraDebug.onPostRenderCallback += ShowAim;
        Init();
        if (ammoInfo != null)
        {
            ammoInfo.SetInfo(0, 0);
        }
    }

    /// <summary>
    /// Up to three gadgets can be taken. Each one replaces the glow with the prefab for the new
    /// level, adds ammo (Pumpkin gets none) and removes reload loops by plant type, then refills
    /// the magazine.
    /// </summary>
    public void TakeGadget()
    {
        if (_gadgetLevel >= 3)
        {
            return;
        }
        _gadgetLevel++;
        Destroy(glow);
        glow = null;
        if (glow == null)
        {
            glow = Instantiate(gadgets[_gadgetLevel - 1]);
            glow.transform.parent = transform;
            glow.transform.localPosition = new Vector3(0f, -0.2f, 0.2f);
            if (GetType() == typeof(Pumpkin))
            {
                glow.transform.localPosition = new Vector3(0f, 0.2f, 0.2f);
                glow.transform.localScale = Vector3.one * 1.25f;
            }
        }
        if (GetType() == typeof(SunflowerAG))
        {
            param.ammoCount += CONST.SUNFLOWER_SECRET_ADD_AMMO[_gadgetLevel - 1];
            param.reloadLoopCount -= CONST.SUNFLOWER_SECRET_SAVING_CHARGE_COUNT[_gadgetLevel - 1];
        }
        else if (GetType() == typeof(Tomato))
        {
            param.ammoCount += CONST.TOMATO_SECRET_ADD_AMMO[_gadgetLevel - 1];
            param.reloadLoopCount -= CONST.TOMATO_SECRET_SAVING_CHARGE_COUNT[_gadgetLevel - 1];
        }
        else if (GetType() == typeof(Corn))
        {
            param.ammoCount += CONST.CORN_SECRET_ADD_AMMO[_gadgetLevel - 1];
            param.reloadLoopCount -= CONST.CORN_SECRET_SAVING_CHARGE_COUNT[_gadgetLevel - 1];
        }
        else if (GetType() == typeof(Peas))
        {
            param.ammoCount += CONST.PEAS_SECRET_ADD_AMMO[_gadgetLevel - 1];
            param.reloadLoopCount -= CONST.PEAS_SECRET_SAVING_CHARGE_COUNT[_gadgetLevel - 1];
        }
        else if (GetType() == typeof(Cucumber))
        {
            param.ammoCount += CONST.CUCUMBER_SECRET_ADD_AMMO[_gadgetLevel - 1];
            param.reloadLoopCount -= CONST.CUCUMBER_SECRET_SAVING_CHARGE_COUNT[_gadgetLevel - 1];
        }
        else if (GetType() == typeof(Pumpkin))
        {
            param.reloadLoopCount -= CONST.PUMPKIN_SECRET_SAVING_CHARGE_COUNT[_gadgetLevel - 1];
        }
        else if (GetType() == typeof(Pepper))
        {
            param.ammoCount += CONST.PEPPER_SECRET_ADD_AMMO[_gadgetLevel - 1];
            param.reloadLoopCount -= CONST.PEPPER_SECRET_SAVING_CHARGE_COUNT[_gadgetLevel - 1];
        }
        _ammoCount = param.ammoCount;
        // A loop count above 128 or exactly 0 is reset to 1.
        if (param.reloadLoopCount > 128 || param.reloadLoopCount == 0)
        {
            param.reloadLoopCount = 1;
        }
        _reloadLoopCount = param.reloadLoopCount;
        // The ammo display is updated only outside the reload phases, where it is showing reload
        // progress instead.
        if (_phase < PLANT_PHASE.RELOAD_START || _phase > PLANT_PHASE.RELOAD_END)
        {
            if (ammoInfo != null)
            {
                ammoInfo.SetInfo(_ammoCount, param.ammoCount);
            }
        }
    }

    public int GetGadgetLevel()
    {
        return _gadgetLevel;
    }

    public virtual void OnDestroy()
    {
        CameraDebug.onPostRenderCallback -= ShowAim;
    }

    protected virtual void InitParameters()
    {
        _hitRect = new Rect(-CONST.CELL_RADIUS * 1, -CONST.CELL_RADIUS * 0.5f, CONST.CELL_RADIUS * 1.5f, CONST.CELL_RADIUS * 1.5f);
    }

    public virtual void ShowTraectory()
    {
    }

    /// <summary>
    /// VICTORY makes HitTest, Aim, Shot and most of LateUpdate stop early, which freezes the cycle.
    /// </summary>
    public virtual void Victory()
    {
        _phase = PLANT_PHASE.VICTORY;
        anim.Play(_animName[(int)_phase]);
        if (_buble != null)
        {
            _buble.Hide();
        }
        if (ammoInfo != null)
        {
            ammoInfo.SetInfo(0, 0);
        }
    }

    /// <summary>
    /// The audio child is built on the first PlaySound call, with linear fall-off out to 20 units.
    /// </summary>
    private void AddAudio()
    {
        var so = new GameObject("Sound");
        so.transform.parent = transform;
        so.transform.localPosition = Vector3.zero;
        _audio = so.AddComponent<ZeroZed>();
        AudioSource _source = so.AddComponent<AudioSource>();
        _source.maxDistance = 20f;
        _source.rolloffMode = AudioRolloffMode.Linear;
    }

    protected void PlaySound(AudioClip clip)
    {
        if (_audio == null)
        {
            AddAudio();
        }
        if (clip != null)
        {
            _audio.GetComponent<AudioSource>().clip = clip;
            _audio.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Indexed by (int)_phase and by Init's loop over ten entries, so its order must match
    /// PLANT_PHASE.
    /// </summary>
    protected static readonly string[] _animName = new string[] { "idle", "at_start", "aim_loop", "at", "at_loop", "at_end", "rel_start", "rel_loop", "rel_end", "victory" };
}
