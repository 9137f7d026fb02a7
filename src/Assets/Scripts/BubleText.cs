/*
 * Speech-bubble pop-up parented under the enemies transform. It grows over its first 0.3 s, holds
 * at full size, shrinks over its last 0.3 s, then destroys itself. Hide jumps it straight to the
 * shrink phase.
 */
using UnityEngine;

public class BubleText : MonoBehaviour
{
    float _maxTime;
    float _time;

    public static BubleText Create(Vector3 position, int index, float time = 2.5f)
    {
        BubleText text = Instantiate(Prefabs.bubleTexts[index]);
        text._maxTime = time;
        text.transform.localScale = Vector3.zero;
        position.z = -8.1f;
        text.transform.parent = Enemies.GetTransform();
        text.transform.position = position;
        return text;
    }

    public void Update()
    {
        float mul = 0f;
        _time += Time.deltaTime;
        if (_time > _maxTime)
        {
            Destroy(gameObject);
        }
        else if (_time > _maxTime - 0.3f)
        {
            mul = _maxTime - _time;
            mul = 1.3f * mul / 0.3f - 1f;
            // Curve: m = 1.3·t/0.3 - 1, then scale = (1 - m²)/0.91. At t = 0, m = -1 and the scale
            // is 0; at t = 0.3, m = 0.3 and the scale is 0.91/0.91 = 1. The scale overshoots to
            // about 1.1 at m = 0 on the way.
            mul = (1f - mul * mul) / 0.91f;
        }
        else if (_time > 0.3f)
        {
            mul = 1f;
            transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * 0.0075f;
        }
        else
        {
            mul = _time;
            mul = 1.3f * mul / 0.3f - 1f;
            mul = (1f - mul * mul) / 0.91f;
        }
        transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * 0.0075f * mul;
    }

    public void Hide()
    {
        Debug.Log("BubleText Hide");
        // Max keeps a bubble that is already shrinking from restarting its shrink.
        _time = Mathf.Max(_maxTime - 0.3f, _time);
    }
}
