// Host stand-in for the Unity player: what the player sees of the scene — the active UI tree, objects found by a
// path suffix, and where an object sits on the screen. Reads only (GetComponents, GetChild): never GetComponent or
// Find, which create what is asked for on placeholder prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class SceneQuery
    {
        private const int MaxSimilar = 20;

        // The object's name; among siblings of the same name, with its place among them: "Cell[0]", "Cell[1]"...
        public static string Segment(Transform t)
        {
            Transform parent = t.parent;
            if (parent == null)
            {
                return t.gameObject.name;
            }
            int index = 0;
            int count = 0;
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform sibling = parent.GetChild(i);
                if (sibling.gameObject.name == t.gameObject.name)
                {
                    if (sibling == t)
                    {
                        index = count;
                    }
                    count++;
                }
            }
            return count > 1 ? t.gameObject.name + "[" + index + "]" : t.gameObject.name;
        }

        // "Root/child/grandchild", each part a Segment.
        public static string PathOf(Transform t)
        {
            string path = Segment(t);
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                path = Segment(p) + "/" + path;
            }
            return path;
        }

        // Whether the path ends with the wanted parts (is all of them, when whole); a wanted part with no "[i]"
        // fits every object of that name.
        private static bool Fits(string path, string[] wanted, bool whole)
        {
            string[] parts = path.Split('/');
            if (parts.Length < wanted.Length || (whole && parts.Length != wanted.Length))
            {
                return false;
            }
            for (int i = 1; i <= wanted.Length; i++)
            {
                string part = parts[parts.Length - i];
                string want = wanted[wanted.Length - i];
                if (part != want && !(part.StartsWith(want + "[", StringComparison.Ordinal) && part.EndsWith("]", StringComparison.Ordinal)))
                {
                    return false;
                }
            }
            return true;
        }

        // The one active object whose path ends with the name (a whole path from the root when it starts with "/"),
        // with an InputField when asked; otherwise prints the candidates and answers null.
        public static GameObject FindOne(string name, bool inputField, TextWriter output)
        {
            bool whole = name.StartsWith("/", StringComparison.Ordinal);
            string[] wanted = (whole ? name.Substring(1) : name).Split('/');
            string last = wanted[wanted.Length - 1];
            if (last.IndexOf('[') > 0)
            {
                last = last.Substring(0, last.IndexOf('['));
            }
            List<Transform> matches = new List<Transform>();
            List<Transform> similar = new List<Transform>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (inputField && t.gameObject.GetComponents<InputField>().Length == 0)
                {
                    continue;
                }
                if (Fits(PathOf(t), wanted, whole))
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

        // Prints the active UI tree (what the player sees or can touch of it): the UIRoot-tagged root first, then every
        // other active root with a Canvas.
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
            if (!Shows(t))
            {
                return;
            }
            output.WriteLine(new string(' ', 2 * depth) + Describe(t));
            for (int i = 0; i < t.childCount; i++)
            {
                Print(t.GetChild(i), depth + 1, output);
            }
        }

        // Whether the player sees or can touch anything of the object: it is active and not shrunk to nothing, and
        // it or a child has an enabled image or text, or a pointer handler that a tap reaches.
        private static bool Shows(Transform t)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf || t.localScale.x == 0f || t.localScale.y == 0f || OffScreen(t))
            {
                return false;
            }
            foreach (Graphic graphic in go.GetComponents<Graphic>())
            {
                if (graphic.enabled && (graphic is Image || graphic is RawImage || graphic is Text))
                {
                    return true;
                }
            }
            if (go.GetComponents<IEventSystemHandler>().Length > 0 && PointerInput.IsReachable(go))
            {
                return true;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                if (Shows(t.GetChild(i)))
                {
                    return true;
                }
            }
            return t.parent == null;
        }

        // The name (as a Segment), then what the player sees on it: [button], [toggle on|off], [input], [tap] (another pointer
        // handler, e.g. the game's EventTriggerListener), <sprite>, "text".
        private static string Describe(Transform t)
        {
            GameObject go = t.gameObject;
            StringBuilder line = new StringBuilder(Segment(t));
            if (go.GetComponents<Selectable>().Length == 0
                && (go.GetComponents<IPointerClickHandler>().Length > 0 || go.GetComponents<IPointerDownHandler>().Length > 0))
            {
                line.Append(" [tap]");
            }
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

        // Whether the object's rect lies wholly outside the screen.
        private static bool OffScreen(Transform t)
        {
            RectTransform rect = t as RectTransform;
            Camera camera;
            if (rect == null || t.parent == null || !CanvasCamera(rect, out camera))
            {
                return false;
            }
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector2 point = RectTransformUtility.WorldToScreenPoint(camera, corner);
                min = Vector2.Min(min, point);
                max = Vector2.Max(max, point);
            }
            return max.x < 0f || max.y < 0f || min.x > Screen.width || min.y > Screen.height;
        }

        // The camera that draws the canvas the rect sits on (null for an overlay canvas); false when it is on none.
        private static bool CanvasCamera(RectTransform rect, out Camera camera)
        {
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
            camera = root == null || root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
            return root != null;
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
            Camera camera;
            CanvasCamera(rect, out camera);
            Vector2 centre = rect.rect.center;
            screen = RectTransformUtility.WorldToScreenPoint(camera, rect.TransformPoint(new Vector3(centre.x, centre.y, 0f)));
            return true;
        }
    }
}
