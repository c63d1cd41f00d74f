using System;
using System.Collections.Generic;

/// <summary>
/// A cooldown per key: CdOver is true until SetTimer starts one, then again once cd seconds have
/// passed.
/// </summary>
public class AdsTimeManager
{
    Dictionary<string, DateTime> timers = new Dictionary<string, DateTime>();

    public bool CdOver(string key, float cd)
    {
        return !timers.ContainsKey(key) || (DateTime.Now - timers[key]).TotalSeconds >= cd;
    }

    public void SetTimer(string key)
    {
        timers[key] = DateTime.Now;
    }
}
