// Does the loader's and the game's part.
using System;
using AscendantArmoryIgnaviusFix;
using BepInEx;
using BepInEx.Bootstrap;
using UnityEngine;

// Puts a plug-in under the catharis.AscendedArsenal key before Load; with no entry there, the
// fix's initialization fails.
Register(new GameObject("AscendedArsenal").AddComponent<AscendedArsenal.Plugin>());
// Only the third child's timer differs from its root's (5 against 3), so that prefab is left
// unchanged.
GameObject[] prefabs = { Prefab(), Prefab(), Prefab(5) };
ItemManager.PrefabManager.prefabs.Add(prefabs[0]);
Plugin plugin = Load();
Wake(prefabs);
// Minus 1 drops the root's own copy: 0 means the child's were removed, 1 that they were kept.
foreach (GameObject root in prefabs) Console.WriteLine($"child: {root.GetComponentsInChildren<ZNetView>(true).Length - 1} ZNetView, {root.GetComponentsInChildren<TimedDestruction>(true).Length - 1} TimedDestruction");
UnityEngine.Object.DestroyImmediate(plugin, true);

public partial class Program
{
    public static void Register(BaseUnityPlugin dependency) => Chainloader.PluginInfos["catharis.AscendedArsenal"] = new PluginInfo { Instance = dependency };
    public static Plugin Load() => new GameObject("BepInEx").AddComponent<Plugin>();
    /// <summary>
    /// The setup fills m_prefabs before the stub runs Awake, so a hook on Awake sees them.
    /// </summary>
    public static void Wake(params GameObject[] prefabs) => new GameObject("_NetScene").AddComponent<ZNetScene>(scene => scene.m_prefabs.AddRange(prefabs));
    public static GameObject Prefab(float childTimeout = 3)
    {
        GameObject root = new GameObject("Ignavius_BasicStrike"), child = new GameObject(root.name);
        child.transform.SetParent(root.transform);
        foreach (var (part, timeout) in new[] { (root, 3f), (child, childTimeout) })
        {
            part.AddComponent<ZNetView>();
            part.AddComponent<TimedDestruction>(timer => { timer.m_timeout = timeout; timer.m_triggerOnAwake = true; });
        }
        return root;
    }
}
