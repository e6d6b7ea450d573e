// Stands in for the catharis.AscendedArsenal plug-in and its prefab lists.
using System.Collections.Generic;
using BepInEx;
using UnityEngine;

namespace AscendedArsenal
{
    public class Plugin : BaseUnityPlugin { }
}
namespace ItemManager
{
    public static class PrefabManager
    {
        public static List<GameObject> prefabs = new List<GameObject>();
        public static List<GameObject> ZnetOnlyPrefabs = new List<GameObject>();
    }
}
