// Stand-in for Unity's AssetBundle. The bundle file is text, one object path a line (such as
// RWc_Table/exchange_box/LidPivot); each path becomes named, blank GameObjects. Assets are not live objects.
using System;
using System.Linq;
using System.Text;

namespace UnityEngine;

public sealed class AssetBundle : Object
{
    private readonly GameObject _assets = new GameObject("AssetBundle");

    private AssetBundle()
    {
        _assets.SetActive(false);
    }

    /// <summary>
    /// Never null here, unlike Unity, which returns null for unreadable data.
    /// </summary>
    public static AssetBundle LoadFromMemory(byte[] binary)
    {
        var bundle = new AssetBundle();
        foreach (string line in Encoding.UTF8.GetString(binary).Split('\n'))
        {
            Transform parent = bundle._assets.transform;
            foreach (string part in line.Trim().Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = parent.Find(part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(parent);
                }
                parent = child;
            }
        }
        return bundle;
    }

    public T LoadAsset<T>(string name) where T : Object
    {
        return _assets.transform.Find(name)?.gameObject as T;
    }
}
