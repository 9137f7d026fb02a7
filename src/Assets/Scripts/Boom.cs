/*
 * Animated explosion sprites plus static area-damage helpers. Each Boom adds itself to the shared
 * static list in Awake and removes itself in OnDestroy. Show can spawn a prefab instance scaled to
 * the radius, then, when splash damage is on, calls MakeDamage. MakeDamage hits every living enemy
 * that overlaps a circle, counts kills and awards multi-kill points. Each instance counts _time
 * down from maxTime in Update and steps through a width×height sprite-sheet frame by rewriting the
 * mesh UVs, destroying itself when the time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boom : MonoBehaviour {

    public static List<Boom> all = new List<Boom>();


    public float radius;
    float _time;
    MeshFilter _meshFilter;
    public float maxTime = 0.75f;
    public int width = 4;
    public int height = 4;

    public static void Add(Boom boom)
    {
        all.Add(boom);
    }

    public static void Remove(Boom boom)
    {
        all.Remove(boom);
    }


    public void Awake()
    {
        Add(this);
        _meshFilter = GetComponent<MeshFilter>();
    }

    public void OnDestroy()
    {
        Remove(this);
        // Reading MeshFilter.mesh gives this object its own mesh instance, so that instance is
        // destroyed with the object rather than left behind.
        Destroy(_meshFilter.mesh);
    }

    /// <summary>
    /// Convenience overload that discards the hit count.
    /// </summary>
    public static int MakeDamage(Vector3 pos, float radius, float damage, bool burn)
    {
        int hitCount = 0;
        return MakeDamage(pos, radius, damage, burn, out hitCount);
    }

    public static int MakeDamage(Vector3 pos, float radius, float damage, bool burn, out int hitCount)
    {
        int killCount = 0;
        hitCount = 0;
        for (int i = 0; i < BaseEnemy.all.Count; i++)
        {
            BaseEnemy enemy = BaseEnemy.all[i];
            // Enemies already at zero health are skipped, so a dead enemy is neither hit again nor
            // counted as a second kill.
            if (enemy.IsCollision(new TorreNor.Circle(pos, radius)).isExist && enemy.health > 0)
            {
                enemy.ApplyDamage(damage, burn);
                if (enemy.health <= 0)
                    killCount++;
                hitCount++;
            }
        }
        // Five or more kills from one blast also raise the achievement counter and show the comic
        // text at the blast position.
        if (killCount >= 5) {
            APvDZ_Progress.IncParam(ACHIEVEMENT.GODLIKE);
            ComicsText.Appearance(pos, COMICS_TEXT.GODLIKE);
        }
        // The points index is clamped at 5, so 7 kills read KILL_POINTS[5]. Zero kills still call
        // AddPoints, with index 0 and the label "MULTI DEATH 0".
        GameLogic.AddPoints(CONST.KILL_POINTS[Mathf.Min(killCount, 5)], "MULTI DEATH " + killCount);
        return killCount;
    }

    public static int Show(Vector3 pos, float radius, float damage, bool is_damage = true, int boomId = 0, bool burn = true)
    {
        int hitCount = 0;
        return Show(pos, radius, damage, is_damage, boomId, burn, out hitCount);
    }

    public static int Show(Vector3 pos, float radius, float damage, bool splashDamage, int boomId, bool burn, out int hitCount)
    {
        // A negative boomId skips the visual and only applies damage.
        if (boomId >= 0)
        {
            Boom boom = Instantiate(Prefabs.boom[boomId]);
            boom.transform.position = pos;
            boom.transform.parent = Enemies.GetTransform();
            boom.radius = radius;
            // The scale is 2.4 × radius, i.e. 1.2 × the damage diameter.
            boom.transform.localScale = Vector3.one * radius * 2.4f;
        }
        if (splashDamage)
            return MakeDamage(pos, radius, damage, burn, out hitCount);
        hitCount = 0;
        return 0;
    }

    public void Start()
    {
        _time = maxTime;
        
        Vector3 pos = transform.position;
        // Moves the sprite to a fixed depth of -8 regardless of the spawn z.
        pos.z = -8f;
        transform.position = pos;

        // Starts on the last frame, because Update counts phases down as _time falls.
        _SetUV(width * height - 1);
    }

    public void Update()
    {
        if (GameLogic.isPause)
            return;

        _time -= Time.deltaTime;
        // Example with 4×4 frames, maxTime 0.75 and _time 0.375: phase = (0.5 × 16) = 8. The phase
        // falls toward 0 as the timer runs out.
        int phase = (int)((_time / maxTime) * (width * height));
        _SetUV(phase);
        if (_time <= 0.0f)
        {
            Destroy(gameObject);
        }
    }

    private void _SetUV(int phase)
    {
        Vector2[] uv = _meshFilter.mesh.uv;
        Vector2 puv = new Vector2(1.0f / width, 1.0f / height);
        // Column = width - phase%width - 1 and row = phase/height. For phase 8 on a 4×4 sheet,
        // column = 3 and row = 2, so start = (0.75, 0.5).
        Vector2 start = new Vector2(puv.x * (width - phase % width - 1), puv.y * (phase / height));
        // Writes the frame's bottom-right, top-right, top-left and bottom-left corners to the
        // mesh's first four UVs, in that order.
        uv[0] = start + Vector2.right * puv.x;
        uv[1] = start + Vector2.right * puv.x + Vector2.up * puv.y;
        uv[2] = start + Vector2.up * puv.y;
        uv[3] = start;
        // The uv property returns an array copy, so the edited array must be assigned back to take
        // effect.
        _meshFilter.mesh.uv = uv;
    }
}
