/*
 * A pressable frog that jumps onto a free grid node and idles. If pressed while idling, it pulls
 * in an enemy chosen by distance with its tongue, chews, spits out a bonus, and then leaves. Its
 * life is a phase sequence: LateUpdate adds time against the current animation's length and calls
 * NextPhase when that runs out. NextPhase acts on the phase being entered, then plays its clip
 * from the leftover time. Phase values double as indexes into animName and animLength, so that
 * array's order must follow the phases.
 */
using System.Collections.Generic;
using UnityEngine;

public class Frog : InputElementBase
{
    //------------------------------------------------------------------------------------------------
    public Animation anim;
    public Bonus bonusPrefab;
    public Transform mouth;
    public Transform tongue;
    string[] animName = {
                            "jump_start",  "idle", "idle2", "idle3", "spc_start", "spc_loop", "spc_end", "spc_loop2", "spit", "spit_end", "jump_end", "victory"
                        };
    /// <summary>
    /// Per-phase duration in seconds, filled from the clips in Init, with 0 where a clip is
    /// missing. StartSpecial rewrites the SPECIAL_LOOP entry to match the tongue's distance.
    /// </summary>
    float[] animLength;
    
    float _time = 0;
    FROG_PHASE _phase = FROG_PHASE.NO;
    /// <summary>
    /// Idles left before the frog leaves on its own. Each finished idle takes one, so five idle
    /// clips play in all.
    /// </summary>
    int _visibleCount = 5;
    /// <summary>
    /// Chews left in the current meal. It is reset to chewCount when spitting starts, so with
    /// chewCount 1 the chew phase plays once.
    /// </summary>
    int _chewCount = 1;
    const int chewCount = 1;
    /// <summary>
    /// Number of live frogs, raised in Awake and lowered in OnDestroy.
    /// </summary>
    static int _Count = 0;
    /// <summary>
    /// Grid node claimed on the jump. It is marked busy so the jump search skips it, and freed when
    /// the frog leaves.
    /// </summary>
    Node node;

    public static int Count {
        get { return _Count; }
    }
    //------------------------------------------------------------------------------------------------
    public override void Awake()
    {
        base.Awake();
        Init();
        _Count++;
        transform.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
        // Only sets the pose: _phase stays NO, so LateUpdate enters the jump once this clip's
        // length has elapsed, unless Appearance does it sooner.
        PlayAnim((int)FROG_PHASE.IDLE_1, 0);
    }
    //------------------------------------------------------------------------------------------------
    public override void OnDestroy()
    {
        base.OnDestroy();
        _Count--;
    }
    //------------------------------------------------------------------------------------------------
    public void Appearance()
    {
        // Enters the jump at once. _time is not reset, so time already accumulated carries over
        // into the jump.
        NextPhase();
    }
    //------------------------------------------------------------------------------------------------
    public void Init()
    {
        animLength = new float[12];
        for (int i = 0; i < 12; i++)
        {
            // A missing clip gets length 0, which PlayAnim reports as an error by stopping the
            // animation.
            if (anim[animName[i]])
            {
                animLength[i] = anim[animName[i]].length;
            }
            else
            {
                animLength[i] = 0;
            }
        }
        AddAudio();
    }

    protected float _curAnimTime = 0;

    //------------------------------------------------------------------------------------------------
    public void LateUpdate()
    {
        if (GameLogic.isPause)
        {
            if (anim != null)
            {
                // _currentAnimPos is -1 while running. The first paused frame saves the clip time
                // and stops the clip, and later paused frames leave it alone.
                if (_currentAnimPos < 0)
                {
                    if (_currentAnim >= 0)
                    {
                        _currentAnimPos = anim[animName[_currentAnim]].time;
                    }
                    else
                    {
                        _currentAnimPos = 0;
                    }
                    anim.Stop();
                }
            }
            return;
        }

        if (anim != null)
        {
            // On the first unpaused frame the saved clip time is replayed and the marker goes back
            // to -1. _time did not advance during the pause.
            if (_currentAnimPos >= 0)
            {
                PlayAnim(_currentAnim, _currentAnimPos);
                _currentAnimPos = -1;
            }
        }

        _time += Time.deltaTime;
        // Time past the phase's length is carried into the next phase rather than dropped, and at
        // most one phase is advanced per frame.
        if (_time >= animLength[_currentAnim])
        {
            _time -= animLength[_currentAnim];
            NextPhase();
        }
        if (_phase == FROG_PHASE.SPECIAL_LOOP) {
            // The tongue is stretched along the mouth-to-target vector by p(1−p). It grows, peaks
            // at half the loop (0.25 × distance × 15, divided by the character multiplier), and
            // shrinks back.
            var delta = _target - (Vector2)mouth.position;
            var progress = _time / animLength[_currentAnim];
            tongue.localScale = new Vector3(0.54f, 1f, progress * (1f - progress) * delta.magnitude * 15f)/CONST.CHARACTER_SIZE_MULTIPLIER;
            tongue.position = mouth.position;
            tongue.eulerAngles = new Vector3(Mathf.Atan2(delta.y, delta.x) * 180f / Mathf.PI, 270, 90);
            if (progress > 0.5f)
            {
                // The second half is remapped to 4p(1−p), falling from 1 at p = 0.5 to 0 at p = 1.
                // At p = 0.75 it is 0.75, so the enemy is a quarter of the way from the target
                // toward the mouth and at 75% of its scale.
                progress = progress * (1f - progress) * 4f;
                // The pivot-to-collider height offset makes the enemy's collider centre, not its
                // pivot, travel along the tongue.
                _targetEnemy.transform.position = ((Vector3)_target + Vector3.up * (_targetEnemy.transform.position.y - _targetEnemy.GetCollider().center.y)) * progress + (1 - progress) * mouth.position;
                _targetEnemy.transform.localScale = _targetEnemyScale * progress;
            }
        }
        else
        {
            tongue.localScale = Vector3.zero;
        }
    }

    //------------------------------------------------------------------------------------------------
    private void NextPhase()
    {
        // Switches on the phase being entered. Some cases overwrite _phase so that the increment
        // below lands elsewhere.
        switch (_phase + 1)
        {
            case FROG_PHASE.JUMP_START:
                break;
            case FROG_PHASE.IDLE_1:
                GameLogic.ViewEnemy(GetType());
                break;
            case FROG_PHASE.IDLE_2:
            case FROG_PHASE.IDLE_3:
            case FROG_PHASE.SPECIAL_START:
                // While idles remain, the next one is random: Random.value × 6, capped at 2 and
                // truncated, adds 0, 1 or 2 to IDLE_1, with chances 1/6, 1/6 and 4/6. Otherwise
                // _phase becomes SPIT_END before the increment, which skips that case, so no bonus
                // is spawned.
                if (--_visibleCount > 0)
                    _phase = (FROG_PHASE) ((int) Mathf.Min(Random.value * 6, 2) + (int) FROG_PHASE.IDLE_1 - 1);
                else
                    _phase = FROG_PHASE.SPIT_END;
                break;
            case FROG_PHASE.SPECIAL_LOOP:
                // Fixes the tongue target at the enemy's collider centre as the loop starts.
                _target = _targetEnemy.GetCollider().center;
                break;
            case FROG_PHASE.SPECIAL_END:
                // The enemy is scored and destroyed as the loop ends, so _targetEnemy is null from
                // SPECIAL_END on.
                GameLogic.DeathEnemy(_targetEnemy.GetType(), _targetEnemy.pointsMul);
                Destroy(_targetEnemy.gameObject);
                _targetEnemy = null;
                break;
            case FROG_PHASE.CHEW_LOOP:
                break;
            case FROG_PHASE.SPIT_START:
                // With chews left, the phase steps back one so the increment re-enters CHEW_LOOP
                // for another chew.
                if (--_chewCount > 0)
                    _phase = (FROG_PHASE)((int) _phase - 1);
                else
                    _chewCount = chewCount;
                break;
            case FROG_PHASE.SPIT_END:
                var newBonus = Instantiate(bonusPrefab);
                // The bonus spawns just ahead of the mouth at the fixed depth -7.3, under the
                // frog's parent, with a start speed of 7.3 cell heights.
                var position = mouth.position + 0.2f*Vector3.forward;
                position.z = -7.3f;
                newBonus.transform.position = position;
                newBonus.transform.parent = transform.parent;
                newBonus.startSpeed = CONST.CELL_SIZE.y * 7.3f;
                break;
            case FROG_PHASE.JUMP_END:
                break;
            case FROG_PHASE.VICTORY:
				// Entering VICTORY destroys the frog and frees its node. return skips the
				// increment and the clip.
				Destroy(gameObject);
				if (node != null)
				{
					node.isBusy = false;
				}
				return;
			case FROG_PHASE.ALL:
				_phase = FROG_PHASE.JUMP_END;
				break;
        }

        _phase++;
        // The jump picks a random free node in rows 5 to 6 and columns 3 to 10. With none free,
        // the frog logs an error and removes itself; otherwise it is placed 6.5 units along
        // negative z from the cell bottom.
        if (_phase == FROG_PHASE.JUMP_START) {
            if (Node.all != null)
            {
                List<Node> candidates = new List<Node>();
                foreach (var i in Node.all)
                {
                    if (i.y == 5 || i.y == 6)
                        if (i.x > 2 && i.x < 11 && i.isBusy == false)
                            candidates.Add(i);
                }
                if (candidates.Count == 0)
                {
                    Debug.LogError("FROG: No position");
                    Destroy(gameObject);
                    return;
                }
                node = candidates[Random.Range(0, candidates.Count)];
                node.isBusy = true;
				transform.position = PathClass.NodeToCellBottom(node) - Vector3.forward*6.5f;
            }
        }
        // Starting the clip at _time keeps the carried-over leftover.
        PlayAnim((int)_phase, _time);
        switch (_phase)
        {
            case FROG_PHASE.JUMP_START:
                PlaySound(FROG_SOUND.JUMP);
                break;
            case FROG_PHASE.CHEW_LOOP:
                PlaySound(FROG_SOUND.CHEW);
                break;
            case FROG_PHASE.SPIT_END:
                PlaySound(FROG_SOUND.SPLIT);
                break;
        }
    }

    protected int _currentAnim = -1;
    /// <summary>
    /// Clip time saved during a pause, or -1 when none is saved.
    /// </summary>
    protected float _currentAnimPos = -1;

    protected float PlayAnim(int anim, float time)
    {
        return PlayAnim(anim, time, false);
    }

    protected virtual float PlayAnim(int anim, float time, bool blend)
    {
        float progress = 0;
        if (animLength[anim] > 0)
        {
            if (!blend)
            {
                this.anim.Play(animName[anim]);
                // Maps phase time onto the clip, since animLength can differ from the clip's own
                // length: 0.1 s into a 0.2 s phase with a 1 s clip sets clip time 0.5.
                this.anim[animName[anim]].time = time / animLength[anim] * this.anim[animName[anim]].length;
            }
            _currentAnim = anim;
            // Returns the time left in the phase. blend only records the phase without restarting
            // the clip.
            progress = animLength[anim] - time;
        }
        else
        {
            Debug.LogError("NO ANIMATION: " + animName[anim]);
            this.anim.Stop();
            _currentAnim = -1;
        }
        return progress;
    }

    //------------------------------------------------------------------------------------------------
    private bool HitTest (Vector2 position) {
        // The hit point is half a cell above the frog's pivot. Presses within √0.3 ≈ 0.55 units
        // count, and only during the three idle phases.
        var delta = new Vector2(transform.position.x, transform.position.y + 0.5f * CONST.CELL_SIZE.y) - position;

        return _phase >= FROG_PHASE.IDLE_1 && _phase <= FROG_PHASE.IDLE_3 && delta.sqrMagnitude <= 0.3f;
    }

    public override PRIORITY priority
    {
        get { return PRIORITY.BONUS; }
    }

    public override InputElementBase Press (Vector2 position) {
        // A press is refused unless base.Press accepts it, and also during pause or after the game
        // ends. It succeeds only if an edible enemy exists.
        if (!base.Press(position) || GameLogic.isPause || GameLogic.isEnd)
            return null;
        return HitTest(position) && StartSpecial() ? this : null;
    }

    BaseEnemy _targetEnemy;
    Vector3 _targetEnemyScale;
    Vector2 _target;

    private bool StartSpecial()
    {
        var target = new List<BaseEnemy>();
        foreach (var i in BaseEnemy.all)
            if (i.CanEat())
                target.Add(i);

        if (target.Count > 0)
        {
            bool first = true;
            float min = 0;
            foreach (var i in target)
            {
                float dist = (i.GetCollider().center - (Vector2) mouth.position).magnitude;
                if (first)
                {
                    // Until an enemy farther than two cell radii is found, the farthest near one
                    // is kept; after that, only nearer ones that are still beyond two radii
                    // replace it. Distances 1, 3 and 2.5 with a limit of 2 end on 2.5.
                    if (dist > 2 * CONST.CELL_RADIUS)
                    {
                        first = false;
                        min = dist;
                        _targetEnemy = i;
                    } else if (dist > min)
                    {
                        min = dist;
                        _targetEnemy = i;
                    }
                } else if (dist < min && dist > 2 * CONST.CELL_RADIUS)
                {
                    min = dist;
                    _targetEnemy = i;
                }
            }
            // The enemy is told it is being eaten and its scale is saved for the shrink in
            // LateUpdate. The phase is set directly, bypassing NextPhase.
            _targetEnemy.StartEat();
            _targetEnemyScale = _targetEnemy.transform.localScale;
            _time = 0;
            _phase = FROG_PHASE.SPECIAL_START;
            PlayAnim((int)_phase, _time);
            PlaySound(FROG_SOUND.ATTACK);

            var pos = _targetEnemy.GetCollider().center - (Vector2)mouth.position;
            // Loop time grows with distance: 3 cell radii gives 3/15 = 0.2 s, and the clip speed
            // is set so the whole clip fits that time.
            animLength[(int)FROG_PHASE.SPECIAL_LOOP] = pos.magnitude / 15f / CONST.CELL_RADIUS;
            anim[animName[(int)FROG_PHASE.SPECIAL_LOOP]].speed = anim[animName[(int)FROG_PHASE.SPECIAL_LOOP]].length / animLength[(int)FROG_PHASE.SPECIAL_LOOP];

            GameLogic.AddPoints(0, "FROG EAT");

            return true;
        }
        return false;
    }


    //------------------------------------------------------------------------------------------------
    public AudioClip jumpSound;
    public AudioClip attackSound;
    public AudioClip chewSound;
    public AudioClip splitSound;
    /// <summary>
    /// Component on the child "Sound" object whose AudioSource plays every frog sound.
    /// </summary>
    ZeroZed _audio;

    //------------------------------------------------------------------------------------------------
    private void AddAudio()
    {
        // Sound comes from a child object at the frog's position, with linear rolloff over 20
        // units.
        var newSound = new GameObject("Sound");
        newSound.transform.parent = transform;
        newSound.transform.localPosition = Vector3.zero;
        _audio = newSound.AddComponent<ZeroZed>();
        var source = newSound.AddComponent<AudioSource>();
        source.maxDistance = 20.0f;
        source.rolloffMode = AudioRolloffMode.Linear;
    }

    //------------------------------------------------------------------------------------------------
    void PlaySound(FROG_SOUND sound)
    {
        // All sounds share one AudioSource, so a new sound replaces any still playing, and clips
        // left unset are skipped.
        switch (sound)
        {
            case FROG_SOUND.JUMP:
                if (jumpSound != null)
                {
                    _audio.GetComponent<AudioSource>().clip = jumpSound;
                    _audio.GetComponent<AudioSource>().Play();
                }
            break;
            case FROG_SOUND.ATTACK:
                if (attackSound != null)
                {
                    _audio.GetComponent<AudioSource>().clip = attackSound;
                    _audio.GetComponent<AudioSource>().Play();
                }
            break;
            case FROG_SOUND.CHEW:
                if (chewSound != null)
                {
                    _audio.GetComponent<AudioSource>().clip = chewSound;
                    _audio.GetComponent<AudioSource>().Play();
                }
            break;
            case FROG_SOUND.SPLIT:
                if (splitSound != null)
                {
                    _audio.GetComponent<AudioSource>().clip = splitSound;
                    _audio.GetComponent<AudioSource>().Play();
                }
            break;
        }
    }
}
