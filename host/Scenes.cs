using System;
using UnityEngine;

/// <summary>
/// Builds the game's scenes from code, as Unity would load them from the scene files: the objects the scripts
/// look up, with their components and inspector values. Art is left out.
/// </summary>
public static class Scenes
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "Menu":
                MenuScene.Build();
                break;
            case "Game":
                GameScene.Build();
                break;
            default:
                throw new ArgumentException("No scene named " + name);
        }
    }

    public static Settings NewSettings()
    {
        GameObject go = new GameObject(Constants.ObjectNames.Settings.ToString());
        go.AddComponent<AudioSource>();
        Settings settings = go.AddComponent<Settings>();
        SettingsLoader.Load(settings);
        return settings;
    }

    /// <summary>
    /// The UI object at a path below parent, made with its missing parents, each with a RectTransform, and given
    /// the components.
    /// </summary>
    public static Transform Ui(Transform parent, string path, params Type[] components)
    {
        foreach (string name in path.Split('/'))
        {
            Transform next = parent.Find(name);
            parent = next != null ? next : Child(parent, name).AddComponent<RectTransform>();
        }
        foreach (Type type in components) parent.gameObject.AddComponent(type);
        return parent;
    }

    /// <summary>A child object, parented before anything is added so that it wakes with its parent.</summary>
    public static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }
}
