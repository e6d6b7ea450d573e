// Stands in for the BepInEx plug-in loader.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute { public BepInPlugin(string GUID, string Name, string Version) { } }
    public class BepInDependency : Attribute { public BepInDependency(string DependencyGUID) { } }
    public class BaseUnityPlugin : MonoBehaviour { protected Logging.ManualLogSource Logger { get; } = new Logging.ManualLogSource(); }
    public class PluginInfo { public BaseUnityPlugin Instance; }
}
namespace BepInEx.Bootstrap
{
    public static class Chainloader { public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>(); }
}
namespace BepInEx.Logging
{
    /// <summary>
    /// Prints to the console without a source name; BepInEx routes logs through listeners instead.
    /// </summary>
    public class ManualLogSource
    {
        public void LogInfo(object data) => Console.WriteLine("[Info] " + data);
        public void LogWarning(object data) => Console.WriteLine("[Warning] " + data);
        public void LogError(object data) => Console.WriteLine("[Error] " + data);
    }
}
