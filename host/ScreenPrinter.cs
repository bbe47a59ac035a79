// What the screen shows: the shown layers with their visible texts, fills, images and buttons, each
// button with the handle that "tap" takes (its path from the layer, "#N" telling same-named
// siblings apart). Taps reach only enabled, interactable buttons on shown layers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using QuadaTix.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

class ScreenPrinter
{
    readonly Transform ui;

    public ScreenPrinter(Transform ui) { this.ui = ui; }

    IEnumerable<(string handle, GameObject go)> Visible()
    {
        foreach (var layer in Children(ui))
            if (layer.GetComponent<LayerConfig>() is LayerConfig config && config.Visible)
                foreach (var item in Walk(layer, layer.name))
                    yield return item;
    }

    static IEnumerable<Transform> Children(Transform t) { return Enumerable.Range(0, t.childCount).Select(t.GetChild); }

    static IEnumerable<(string, GameObject)> Walk(Transform t, string path)
    {
        if (!t.gameObject.activeInHierarchy) yield break;
        yield return (path, t.gameObject);
        foreach (var group in Children(t).GroupBy(c => c.name))
        {
            int n = 0;
            foreach (var child in group)
                foreach (var item in Walk(child, path + "/" + child.name + (group.Count() > 1 ? "#" + ++n : string.Empty)))
                    yield return item;
        }
    }

    static string Clean(string text)
    {
        return Regex.Replace(text ?? string.Empty, "<sprite=[^>]*name=\"?([^\">]+)\"?>", "[$1]").Replace("\n", " ").Trim();
    }

    static string Content(GameObject go, bool images = false)
    {
        var tmp = go.GetComponent<TextMeshProUGUI>();
        var text = tmp != null ? tmp.text : go.GetComponent<UnityEngine.UI.Text>()?.text;
        if (!string.IsNullOrEmpty(Clean(text))) return Clean(text);
        var image = go.GetComponent<Image>();
        if (image != null && image.type == Image.Type.Filled) return "fill " + image.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        return images && image != null && image.sprite != null ? "image " + image.sprite.name : null;
    }

    public void Print()
    {
        Console.WriteLine("--- screen ---");
        var insideButton = new HashSet<GameObject>();
        foreach (var (handle, go) in Visible())
        {
            if (handle.IndexOf('/') < 0) { Console.WriteLine("[" + handle + "]"); continue; }
            if (insideButton.Contains(go.transform.parent?.gameObject)) { insideButton.Add(go); continue; }
            var button = go.GetComponent<Button>();
            var field = go.GetComponent<TMP_InputField>();
            var dropdown = go.GetComponent<Dropdown>();
            if (button != null)
            {
                insideButton.Add(go);
                var label = string.Join(" ", Walk(go.transform, string.Empty).Skip(1).Select(i => Content(i.Item2, true)).Where(c => c != null));
                Console.WriteLine("  [" + handle + "] " + label + (Tappable(button) ? string.Empty : " (disabled)"));
            }
            else if (field != null) Console.WriteLine("  <" + handle + "> \"" + field.text + "\"");
            else if (dropdown != null)
                Console.WriteLine("  {" + handle + "} " + string.Join(" | ", dropdown.options.Select((o, i) => i == dropdown.value ? "*" + o.text : o.text)));
            else
            {
                var content = Content(go, true);
                if (content != null) Console.WriteLine("  " + handle.Substring(handle.IndexOf('/') + 1) + ": " + content);
            }
        }
        Console.WriteLine("--------------");
    }

    T Find<T>(string handle) where T : Component
    {
        var hits = Visible().Where(i => i.handle == handle || i.handle.EndsWith("/" + handle)).Select(i => (i.handle, c: i.go.GetComponent<T>())).Where(i => i.c != null).ToList();
        if (hits.Count > 1 && hits.Any(h => h.handle == handle)) hits = hits.Where(h => h.handle == handle).ToList();
        if (hits.Count == 1) return hits[0].c;
        Console.WriteLine(hits.Count == 0 ? "nothing to use at " + handle : "more than one " + handle + ": " + string.Join(", ", hits.Select(h => h.handle)));
        return null;
    }

    /// <summary>A button takes a tap while enabled and interactable, and while its graphic is a raycast target.</summary>
    static bool Tappable(Button button)
    {
        return button.enabled && button.interactable && (button.image == null || button.image.raycastTarget);
    }

    public void Tap(string handle)
    {
        var button = Find<Button>(handle);
        if (button == null) return;
        if (!Tappable(button)) { Console.WriteLine(handle + " is disabled"); return; }
        button.onClick.Invoke();
    }

    public void Type(string handle, string text)
    {
        var field = Find<TMP_InputField>(handle);
        if (field == null) return;
        field.isFocused = true;
        field.text = text;
        field.isFocused = false;
    }

    public void Select(string handle, int index)
    {
        var dropdown = Find<Dropdown>(handle);
        if (dropdown != null) dropdown.value = index;
    }
}
