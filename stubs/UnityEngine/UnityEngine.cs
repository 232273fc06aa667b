// Stand-in for the Unity engine's UnityEngine assembly: only Object, ScriptableObject and
// Resources.Load, which the SDK calls to read its version asset. Load reads
// Resources/<path>.json beside the running program; the JSON's "type" names the asset's class,
// and its other values fill that class's public fields and properties.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        public static Object? Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;

            using var json = JsonDocument.Parse(File.ReadAllText(file));
            var type = Type.GetType(json.RootElement.GetProperty("type").GetString()!, true)!;
            var asset = (Object)Activator.CreateInstance(type)!;
            asset.name = Path.GetFileName(path);
            foreach (var value in json.RootElement.EnumerateObject())
            {
                var target = value.Value.ValueKind == JsonValueKind.String ? value.Value.GetString() : value.Value.GetRawText();
                type.GetField(value.Name)?.SetValue(asset, target);
                type.GetProperty(value.Name)?.SetValue(asset, target);
            }
            return asset;
        }
    }
}
