// Host stand-in for the Unity player: what the player sees of the scene — the active UI tree, objects found by a
// path suffix, and where an object sits on the screen. Reads only (GetComponents, GetChild): never GetComponent or
// Find, which create what is asked for on placeholder prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class SceneQuery
    {
        private const int MaxSimilar = 20;

        // "Root/child/grandchild".
        public static string PathOf(Transform t)
        {
            string path = t.gameObject.name;
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                path = p.gameObject.name + "/" + path;
            }
            return path;
        }

        // The one active object whose path ends with the name (a whole path from the root when it starts with "/"),
        // with an InputField when asked; otherwise prints the candidates and answers null.
        public static GameObject FindOne(string name, bool inputField, TextWriter output)
        {
            bool whole = name.StartsWith("/", StringComparison.Ordinal);
            string wanted = whole ? name.Substring(1) : name;
            string last = wanted.Substring(wanted.LastIndexOf('/') + 1);
            List<Transform> matches = new List<Transform>();
            List<Transform> similar = new List<Transform>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (inputField && t.gameObject.GetComponents<InputField>().Length == 0)
                {
                    continue;
                }
                string path = PathOf(t);
                if (path == wanted || (!whole && path.EndsWith("/" + wanted, StringComparison.Ordinal)))
                {
                    matches.Add(t);
                }
                else if (t.gameObject.name.IndexOf(last, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    similar.Add(t);
                }
            }
            if (matches.Count == 1)
            {
                return matches[0].gameObject;
            }
            string what = inputField ? "active input field" : "active object";
            if (matches.Count > 1)
            {
                output.WriteLine("\"" + name + "\" fits " + matches.Count + " " + what + "s; say which:");
                foreach (Transform t in matches)
                {
                    output.WriteLine("  " + PathOf(t));
                }
                return null;
            }
            output.WriteLine("No " + what + " has a path ending with \"" + name + "\"."
                + (similar.Count > 0 ? " Similar names:" : string.Empty));
            for (int i = 0; i < similar.Count && i < MaxSimilar; i++)
            {
                output.WriteLine("  " + PathOf(similar[i]));
            }
            if (similar.Count > MaxSimilar)
            {
                output.WriteLine("  ... and " + (similar.Count - MaxSimilar) + " more");
            }
            return null;
        }

        // Prints the active UI tree: the UIRoot-tagged root first, then every other active root with a Canvas.
        public static void Show(TextWriter output)
        {
            List<Transform> roots = new List<Transform>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (t.parent != null)
                {
                    continue;
                }
                if (t.gameObject.CompareTag(Tag.UIRoot.ToString()))
                {
                    roots.Insert(0, t);
                }
                else if (t.gameObject.GetComponents<Canvas>().Length > 0)
                {
                    roots.Add(t);
                }
            }
            if (roots.Count == 0)
            {
                output.WriteLine("(no UI is shown)");
            }
            foreach (Transform root in roots)
            {
                Print(root, 0, output);
            }
        }

        private static void Print(Transform t, int depth, TextWriter output)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            output.WriteLine(new string(' ', 2 * depth) + Describe(t.gameObject));
            for (int i = 0; i < t.childCount; i++)
            {
                Print(t.GetChild(i), depth + 1, output);
            }
        }

        // The name, then what the player sees on it: [button], [toggle on|off], [input], <sprite>, "text".
        private static string Describe(GameObject go)
        {
            StringBuilder line = new StringBuilder(go.name);
            foreach (Button button in go.GetComponents<Button>())
            {
                line.Append(button.interactable ? " [button]" : " [button, disabled]");
            }
            foreach (Toggle toggle in go.GetComponents<Toggle>())
            {
                line.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
            }
            foreach (InputField field in go.GetComponents<InputField>())
            {
                line.Append(field.interactable ? " [input]" : " [input, disabled]");
            }
            foreach (Image image in go.GetComponents<Image>())
            {
                if (image.enabled)
                {
                    line.Append(" <").Append(image.sprite != null ? image.sprite.name : "no sprite").Append('>');
                }
            }
            foreach (RawImage raw in go.GetComponents<RawImage>())
            {
                if (raw.enabled)
                {
                    line.Append(" <").Append(raw.texture != null ? raw.texture.name : "no texture").Append('>');
                }
            }
            foreach (Text text in go.GetComponents<Text>())
            {
                if (text.enabled)
                {
                    line.Append(" \"").Append((text.text ?? string.Empty).Replace("\r", "").Replace("\n", "\\n")).Append('"');
                }
            }
            return line.ToString();
        }

        // The centre of the object's rect in screen pixels, as the canvas it sits on puts it on the screen.
        public static bool ScreenCentre(GameObject go, out Vector2 screen)
        {
            screen = new Vector2(0f, 0f);
            RectTransform rect = go.transform as RectTransform;
            if (rect == null)
            {
                return false;
            }
            Canvas root = null;
            for (Transform t = rect; t != null; t = t.parent)
            {
                foreach (Canvas canvas in t.gameObject.GetComponents<Canvas>())
                {
                    if (canvas.enabled)
                    {
                        root = canvas;
                    }
                }
            }
            Camera camera = root == null || root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
            Vector2 centre = rect.rect.center;
            screen = RectTransformUtility.WorldToScreenPoint(camera, rect.TransformPoint(new Vector3(centre.x, centre.y, 0f)));
            return true;
        }
    }
}
