// Stands in for the loader's Harmony fork's UnpatchSelf(), handing on to Lib.Harmony.
namespace HarmonyLib
{
    public static class HarmonyExtensions { public static void UnpatchSelf(this Harmony harmony) => harmony.UnpatchAll(harmony.Id); }
}
