/*
 * Checks the AscendantArmoryIgnaviusFix plug-in through prefab component counts and its exact
 * console log. Tests build prefabs with Program.Prefab, list some in PrefabManager, then call Load
 * and, for scene cases, Wake. The constructor resets the static lists, console capture and
 * dependency for every test, and Dispose destroys the plug-in so its scene hook does not carry
 * over.
 */
using System;
using System.IO;
using AscendantArmoryIgnaviusFix;
using BepInEx;
using BepInEx.Bootstrap;
using ItemManager;
using UnityEngine;
using Xunit;
using static Program;

public class PluginTests : IDisposable
{
    const string Removed = "[Info] Ignavius_BasicStrike: removed duplicate child networking and timer; parent retained.\n";
    private class Other : BaseUnityPlugin { }
    private readonly StringWriter log = new StringWriter();
    private Plugin plugin;
    public PluginTests()
    {
        Console.SetOut(log);
        PrefabManager.prefabs.Clear();
        PrefabManager.ZnetOnlyPrefabs.Clear();
        Register(new GameObject("AscendedArsenal").AddComponent<AscendedArsenal.Plugin>());
    }
    public void Dispose() => UnityEngine.Object.DestroyImmediate(plugin, true);
    /// <summary>
    /// Root count / whole-tree count: an untouched Prefab gives 2/4, a repaired one 2/2.
    /// </summary>
    private static string Parts(GameObject root) => root.GetComponents<Component>().Length + "/" + root.GetComponentsInChildren<Component>(true).Length;

    [Fact]
    public void LoadRepairsBothPrefabLists()
    {
        GameObject first = Prefab(), second = Prefab();
        PrefabManager.prefabs.Add(first);
        PrefabManager.ZnetOnlyPrefabs.Add(second);
        plugin = Load();
        Assert.Equal("2/2", Parts(first));
        Assert.Equal("2/2", Parts(second));
        Assert.Equal(Removed + Removed, log.ToString());
    }

    [Fact]
    public void SceneRepairsNewPrefabsAndInspectsEachOnce()
    {
        GameObject loaded = Prefab(), added = Prefab();
        PrefabManager.prefabs.Add(loaded);
        plugin = Load();
        Wake(loaded, added);
        Assert.Equal("2/2", Parts(added));
        // Exactly two messages: loaded, already repaired by Load, adds none when the scene wakes.
        Assert.Equal(Removed + Removed, log.ToString());
    }

    [Fact]
    public void OtherLayoutsAreLeftUnchanged()
    {
        GameObject single = new GameObject("Ignavius_BasicStrike"), twoViews = Prefab(), slowTimer = Prefab(5);
        twoViews.AddComponent<ZNetView>();
        PrefabManager.prefabs.AddRange(new[] { single, twoViews, slowTimer });
        plugin = Load();
        // 0/0 for the bare object, 3/5 with the extra root view, 2/4 with the 5-second child
        // timer: none changed.
        Assert.Equal(new[] { "0/0", "3/5", "2/4" }, new[] { Parts(single), Parts(twoViews), Parts(slowTimer) });
        Assert.Equal("[Info] Ignavius_BasicStrike: no duplicate child ZNetView; fix skipped.\n[Warning] Ignavius_BasicStrike: unrecognized hierarchy; left unchanged.\n[Warning] Ignavius_BasicStrike: layout differs from known duplicate; left unchanged.\n", log.ToString());
    }

    [Fact]
    public void DependencyWithoutPrefabManagerStillHooksSceneAndMissingOneFails()
    {
        // Overwrites the catharis.AscendedArsenal entry with a plug-in of another type, so the key
        // exists but holds no AscendedArsenal.Plugin.
        Register(new GameObject("Other").AddComponent<Other>());
        plugin = Load();
        Wake(Prefab());
        Assert.Equal(Removed, log.ToString());
        UnityEngine.Object.DestroyImmediate(plugin, true);
        // With the key gone, the reloaded plug-in logs an error and the scene's prefab stays 2/4.
        Chainloader.PluginInfos.Clear();
        plugin = Load();
        GameObject prefab = Prefab();
        Wake(prefab);
        Assert.Equal("2/4", Parts(prefab));
        Assert.StartsWith(Removed + "[Error] Ignavius compatibility patch initialization failed", log.ToString());
    }

    [Fact]
    public void UnloadRemovesHook()
    {
        plugin = Load();
        // Destroying runs the stub's OnDestroy call, after which a waking scene no longer repairs
        // prefabs.
        UnityEngine.Object.DestroyImmediate(plugin, true);
        GameObject prefab = Prefab();
        Wake(prefab);
        Assert.Equal("2/4", Parts(prefab));
    }
}
