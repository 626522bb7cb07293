// Stand-in of Unity's UnityEngine.LayerMask: a bit mask of layers, and the layer name table (filled by the host with SetLayerName).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null };

        /// <summary>Hook: names a layer (the project's settings).</summary>
        public static void SetLayerName(int layer, string name) { s_Names[layer] = string.IsNullOrEmpty(name) ? null : name; }

        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(s_Names, layerName); }
    }
}
