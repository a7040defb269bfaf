/*
 * Reads Settings.json from the program's base directory. Each top-level property is deserialized
 * into the public Settings field with the same name, and a property with no such field throws.
 * FillAssets then walks the filled object graph, descending into arrays and nested plain objects,
 * and gives each null Transform, Sprite or AudioClip field a placeholder named after its dotted
 * path.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Fills the Settings component from Settings.json, as Unity would load its inspector values, and gives every
/// asset field (prefab, sprite, clip) a blank placeholder named after its path.
/// </summary>
public static class SettingsLoader
{
    /// <summary>
    /// Fields must be included because the settings classes use public fields rather than
    /// properties, and the converter lets enums be written by name.
    /// </summary>
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        Converters = { new JsonStringEnumConverter() }
    };

    public static void Load(Settings settings)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Settings.json");
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
        {
            foreach (JsonProperty property in doc.RootElement.EnumerateObject())
            {
                // The match is by exact, case-sensitive name, and fields that the JSON leaves out
                // keep their current values.
                FieldInfo field = typeof(Settings).GetField(property.Name);
                if (field == null) throw new InvalidDataException("Settings has no field " + property.Name);
                field.SetValue(settings, JsonSerializer.Deserialize(property.Value.GetRawText(), field.FieldType, Options));
            }
        }
        // This runs only after every property is set, so placeholders go only to asset fields that
        // the JSON left null.
        FillAssets(settings, "Settings");
    }

    static void FillAssets(object owner, string path)
    {
        // For a component the walk stops at fields declared on MonoBehaviour, and for a plain
        // object at those declared on object.
        Type stop = owner is Component ? typeof(MonoBehaviour) : typeof(object);
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields declared inside Unity's own assembly are skipped as well, so only the game's
            // own fields are filled or descended into.
            if (field.DeclaringType == stop || field.DeclaringType.Assembly == typeof(Component).Assembly) continue;
            object value = field.GetValue(owner);
            // For example, the prefab field of squad entry 1 gets the name
            // Settings.squad[1].prefab.
            string name = path + "." + field.Name;
            if (field.FieldType == typeof(Transform) && value == null)
                field.SetValue(owner, Engine.NewPrefab(name).transform);
            else if (field.FieldType == typeof(Sprite) && value == null)
                field.SetValue(owner, new Sprite(name));
            else if (field.FieldType == typeof(AudioClip) && value == null)
                field.SetValue(owner, new AudioClip(name, 1f));
            else if (value is Array array)
            {
                // Only non-null elements of a reference element type are visited, and strings are
                // skipped, so null entries stay null.
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) != null && !array.GetType().GetElementType().IsValueType && array.GetValue(i).GetType() != typeof(string))
                        FillAssets(array.GetValue(i), name + "[" + i + "]");
            }
            else if (value != null && field.FieldType.IsClass && field.FieldType != typeof(string) && !(value is UnityEngine.Object))
                FillAssets(value, name);
        }
    }
}
