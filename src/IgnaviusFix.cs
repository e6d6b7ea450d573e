/*
 * Removes a duplicated ZNetView and TimedDestruction from the nested child of the
 * Ignavius_BasicStrike prefab, and keeps the parent's copies. Awake reads the prefab lists in
 * static fields of the dependency's ItemManager.PrefabManager type. It then patches
 * ZNetScene.Awake so the scene's registered prefabs are checked too. Both paths call Inspect,
 * which uses a shared set so each prefab object is examined once and changed only when
 * FixPolicy.Matches accepts its layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace AscendantArmoryIgnaviusFix
{
    [BepInPlugin(Id, "Ascendant Armory Ignavius Fix", "1.0.0"), BepInDependency("catharis.AscendedArsenal")]
    public sealed class Plugin : BaseUnityPlugin
    {
        public const string Id = "local.ascendantarmory.ignaviusfix";
        const string PrefabName = "Ignavius_BasicStrike";
        /// <summary>
        /// The static postfix reaches the instance's inspected set through this field; OnDestroy
        /// clears it so the postfix then does nothing.
        /// </summary>
        private static Plugin instance;
        private readonly HashSet<int> inspected = new HashSet<int>();
        private Harmony harmony;
        private void Awake()
        {
            instance = this;
            try
            {
                // A missing key in PluginInfos throws here, and the catch below then also skips
                // the scene patch.
                Type manager = Chainloader.PluginInfos["catharis.AscendedArsenal"].Instance.GetType().Assembly.GetType("ItemManager.PrefabManager");
                if (manager != null)
                    foreach (string name in new[] { "prefabs", "ZnetOnlyPrefabs" })
                        if (AccessTools.Field(manager, name)?.GetValue(null) is IEnumerable roots)
                            foreach (object root in roots) Inspect(root as GameObject);
                harmony = new Harmony(Id);
                // Priority.Last orders this postfix after other postfixes on ZNetScene.Awake.
                harmony.Patch(AccessTools.Method(typeof(ZNetScene), "Awake"), postfix: new HarmonyMethod(typeof(Plugin), nameof(SceneReady)) { priority = Priority.Last });
            }
            catch (Exception ex) { Logger.LogError("Ignavius compatibility patch initialization failed: " + ex); }
        }
        private static void SceneReady(ZNetScene __instance) { if (instance == null) return; foreach (GameObject root in __instance.m_prefabs) instance.Inspect(root); }
        private void Inspect(GameObject root)
        {
            // HashSet.Add returns false for an instance ID already seen, so a prefab reached both
            // early and on later scene loads is processed once.
            if (!root || root.name != PrefabName || !inspected.Add(root.GetInstanceID())) return;
            try
            {
                ZNetView[] rootViews = root.GetComponents<ZNetView>();
                TimedDestruction[] rootTimers = root.GetComponents<TimedDestruction>();
                // The result includes the root's own views and inactive descendants, so the next
                // step filters out the root.
                ZNetView[] nestedViews = root.GetComponentsInChildren<ZNetView>(true);
                var children = new List<ZNetView>();
                foreach (ZNetView view in nestedViews) if (view.gameObject != root) children.Add(view);
                if (children.Count == 0) { Logger.LogInfo(PrefabName + ": no duplicate child ZNetView; fix skipped."); return; }
                if (rootViews.Length != 1 || rootTimers.Length != 1 || children.Count != 1) { Logger.LogWarning(PrefabName + ": unrecognized hierarchy; left unchanged."); return; }
                GameObject child = children[0].gameObject; TimedDestruction[] childTimers = child.GetComponents<TimedDestruction>();
                if (!FixPolicy.Matches(root.name, child.name, child.transform.parent == root.transform, rootViews.Length, rootTimers.Length, children.Count, childTimers.Length, rootTimers[0].m_timeout, childTimers.Length == 1 ? childTimers[0].m_timeout : 0f, rootTimers[0].m_triggerOnAwake, childTimers.Length == 1 && childTimers[0].m_triggerOnAwake)) { Logger.LogWarning(PrefabName + ": layout differs from known duplicate; left unchanged."); return; }
                // Matches requires exactly one child timer, so index 0 exists; the true flag lets
                // DestroyImmediate remove components from asset objects.
                UnityEngine.Object.DestroyImmediate(childTimers[0], true); UnityEngine.Object.DestroyImmediate(children[0], true);
                Logger.LogInfo(PrefabName + ": removed duplicate child networking and timer; parent retained.");
            }
            catch (Exception ex) { Logger.LogError("Ignavius prefab fix failed: " + ex); }
        }
        private void OnDestroy() { harmony?.UnpatchSelf(); if (instance == this) instance = null; }
    }
    public static class FixPolicy {
        /// <summary>
        /// Every condition must hold: with both names Ignavius_BasicStrike, a direct child, each
        /// count 1, both timeouts exactly 3 and both triggering on awake the result is true, while
        /// a child timeout of 2.5 gives false.
        /// </summary>
        public static bool Matches(string root, string child, bool direct, int rootViews, int rootTimers, int nestedViews, int childTimers, float rootTimeout, float childTimeout, bool rootAuto, bool childAuto) => root == "Ignavius_BasicStrike" && child == root && direct && rootViews == 1 && rootTimers == 1 && nestedViews == 1 && childTimers == 1 && rootTimeout == 3 && childTimeout == 3 && rootAuto && childAuto;
    }
}
