/*
 * Calls OnUpdate on registered objects once per fixed period instead of every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCooltime : MonoBehaviour
{
    private float _timer;

    public void RegisterUpdateable(IUpdateable obj)
    {
        // A duplicate registration is ignored, so each object gets one call per period.
        if (!_updateable.Contains(obj))
        {
            _updateable.Add(obj);
        }
    }

    public void DeregisterUpdateable(IUpdateable obj)
    {
        if (_updateable.Contains(obj))
        {
            _updateable.Remove(obj);
        }
    }

    private void Update()
    {
        //델타시간 제공
        float delta = Time.deltaTime;
        _timer += delta;

        //정해진 주기 - 정해진기간마다 업데이트시켜준다.
        if (_timer > _updateFrequency)
        {
            // Subtracting keeps leftover time, e.g. period 1 and timer 1.02 leave 0.02; at most
            // one tick runs per frame.
            _timer -= _updateFrequency;
            for (int i = 0; i < _updateable.Count; i++)
            {
                // Passes the period, the time since the previous call.
                _updateable[i].OnUpdate(_updateFrequency);
            }
        }
    }

    [SerializeField]

    private float _updateFrequency = 1.0f;
    private List<IUpdateable> _updateable = new List<IUpdateable>();
}
