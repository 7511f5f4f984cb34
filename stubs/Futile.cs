// Stand-in for the Futile 2D sprite library: atlases read from TexturePacker-style JSON, containers and sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class Futile
{
    public static readonly FAtlasManager atlasManager = new();
}

public class FAtlasElement
{
    public string name;
    public FAtlasElement(string name) => this.name = name;
}

public class FAtlasManager
{
    /// <summary>Elements that always exist: the built-in pixel, which the stand-in game's own sprites use.</summary>
    static readonly string[] builtIn = { "pixel" };
    readonly Dictionary<string, List<string>> atlases = new();

    /// <summary>Reads path + ".txt" from the program's folder and registers each frame NAME.png as NAME; an atlas loads once.</summary>
    public void LoadAtlas(string path)
    {
        if (DoesContainAtlas(Path.GetFileName(path))) throw new FutileException("Atlas '" + path + "' is already loaded");
        using var json = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path + ".txt")));
        atlases[Path.GetFileName(path)] = json.RootElement.GetProperty("frames").EnumerateObject()
            .Select(f => Path.GetFileNameWithoutExtension(f.Name)).ToList();
    }
    public bool DoesContainAtlas(string name) => atlases.ContainsKey(name);
    public void UnloadAtlas(string name) => atlases.Remove(name);
    /// <summary>
    /// Each call makes a fresh element that holds only the name, while Futile hands back the one
    /// stored element with its atlas and texture coordinates.
    /// </summary>
    public FAtlasElement GetElementWithName(string name) => builtIn.Contains(name) || atlases.Values.Any(a => a.Contains(name))
        ? new FAtlasElement(name) : throw new FutileException("Couldn't find element named '" + name + "'");
}

public class FutileException : Exception { public FutileException(string message) : base(message) { } }

public class FNode
{
    public float x, y, rotation, scaleX = 1f, scaleY = 1f, alpha = 1f;
    public bool isVisible = true;
    public FContainer container;
    public float scale { get => scaleX; set => scaleX = scaleY = value; }
    public void RemoveFromContainer() => container?.RemoveChild(this);
}

public class FContainer : FNode
{
    public readonly List<FNode> children = new();
    public void AddChild(FNode node)
    {
        node.RemoveFromContainer();
        children.Add(node);
        node.container = this;
    }
    public void RemoveChild(FNode node)
    {
        children.Remove(node);
        node.container = null;
    }
}

public class FFacetElementNode : FNode
{
    public FAtlasElement element;
    public Color color = Color.white;
}

public class FSprite : FFacetElementNode
{
    public float anchorX = 0.5f, anchorY = 0.5f;
    /// <summary>
    /// quadType is ignored here, while Futile uses it to choose quad or triangle facets for
    /// drawing.
    /// </summary>
    public FSprite(string elementName, bool quadType = true) => element = Futile.atlasManager.GetElementWithName(elementName);
}
