using UnityEngine;
using belratia.client;

/// <summary>
/// Moves a battle group's root: it keeps facing look, rushes part of the way towards it and goes
/// back to where it stood. WobbleCommander drives the rush and the retreat.
/// </summary>
public class Wobble : MonoBehaviour
{
    /// <summary>
    /// Share of the distance to look covered by a rush; two groups rushing at each other stop
    /// short of one another.
    /// </summary>
    const float rushRatio = 0.4f;

    public Transform look;
    public ClientTroop.Group troopGroup;

    Vector3 _home;
    bool _homeSet;

    Vector3 _from;
    Vector3 _to;
    float _time;
    float _duration;

    public void Rush(float time)
    {
        SetHome();
        Vector3 target = look != null ? Vector3.Lerp(_home, look.position, rushRatio) : _home;
        MoveTo(target, time);
    }

    public void Back(float time)
    {
        SetHome();
        MoveTo(_home, time);
    }

    void SetHome()
    {
        if (_homeSet)
            return;
        _home = transform.position;
        _homeSet = true;
    }

    void MoveTo(Vector3 target, float time)
    {
        _from = transform.position;
        _to = target;
        _time = 0f;
        _duration = time;
        if (_duration <= 0f)
            transform.position = _to;
    }

    void Update()
    {
        if (_duration > 0f)
        {
            _time += Time.deltaTime;
            float t = Mathf.Clamp01(_time / _duration);
            transform.position = Vector3.Lerp(_from, _to, t);
            if (t >= 1f)
                _duration = 0f;
        }

        if (look != null)
        {
            // Turns about the vertical axis only.
            Vector3 target = look.position;
            target.y = transform.position.y;
            transform.LookAt(target);
        }
    }
}
