// A plain stand-in for the Unity engine, written for this project, not the engine: only what src/
// calls. Here: values, physics query, rendering, sound, assets, screen and UI.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 down { get { return new Vector2(0f, -1f); } }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0f) return target;
            float step = maxDistanceDelta / distance;
            return new Vector2(current.x + (target.x - current.x) * step, current.y + (target.y - current.y) * step);
        }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds { get { return new Bounds { center = transform.position, size = size }; } }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first enabled collider of an active object on a layer of the mask that the box meets
        /// on its way. The swept area is the box around both ends: exact for the axis-aligned sweeps
        /// of src/ (angle 0).
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 end = new Vector2(origin.x + direction.x * distance, origin.y + direction.y * distance);
            float minX = Math.Min(origin.x, end.x) - size.x / 2f, maxX = Math.Max(origin.x, end.x) + size.x / 2f;
            float minY = Math.Min(origin.y, end.y) - size.y / 2f, maxY = Math.Max(origin.y, end.y) + size.y / 2f;
            // Unlike Unity, which reports the nearest hit along the sweep and turns the box by the
            // angle, this ignores the angle and returns the first match in object order.
            foreach (Collider2D collider in Engine.Live<Collider2D>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                Bounds b = collider.bounds;
                if (b.center.x - b.size.x / 2f < maxX && minX < b.center.x + b.size.x / 2f
                    && b.center.y - b.size.y / 2f < maxY && minY < b.center.y + b.size.y / 2f)
                {
                    return new RaycastHit2D { collider = collider };
                }
            }
            return new RaycastHit2D();
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX;
    }

    public class Sprite : Object
    {
    }

    /// <summary>Keeps what was set, for the host to read.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, int> integers = new Dictionary<string, int>();
        public HashSet<string> triggers = new HashSet<string>();

        public void SetInteger(string name, int value) { integers[name] = value; }

        /// <summary>
        /// A trigger stays set until something removes it from triggers, unlike Unity, where a
        /// transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    /// <summary>Plays no sound; time is how long the clip has played, in real seconds.</summary>
    public class AudioSource : Behaviour
    {
        public float time;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; time = 0f; }

        public void Stop() { isPlaying = false; time = 0f; }
    }

    public static class Resources
    {
        /// <summary>An asset named after the path when a file of that name lies under Resources/, else null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0) return null;
            // Unity loads the asset's contents; this stub makes a blank object that carries only
            // the name.
            T asset = new T();
            asset.name = name;
            return asset;
        }
    }

    public enum FullScreenMode { FullScreenWindow, Windowed }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    /// <summary>The host sets the resolutions the display offers and the current one.</summary>
    public static class Screen
    {
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            // Unity applies a resolution change when the current frame ends; this stub applies it
            // at once.
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreenMode = fullscreenMode;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// Setting value here neither clamps it to the options nor raises an event, both of which
        /// Unity's Dropdown does.
        /// </summary>
        public int value;

        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }
    }
}
