// Stand-in for Unity's built-in components and assets (UnityEngine): Camera, colliders and Physics on box
// bounds in the x-y plane, AudioSource (no sound comes out), AudioClip, Sprite and Texture2D. Written from what
// the game's scripts call; not Unity's code. See README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera: the screen's height spans twice orthographicSize world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Live())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        internal abstract Vector3 Min { get; }
        internal abstract Vector3 Max { get; }

        internal float DistanceTo(Vector3 p)
        {
            float dx = Math.Max(0, Math.Max(Min.x - p.x, p.x - Max.x)), dy = Math.Max(0, Math.Max(Min.y - p.y, p.y - Max.y));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    /// <summary>A box of size (in the object's own units) around center.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 HalfExtent
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2); }
        }

        Vector3 Center { get { return transform.position + Vector3.Scale(center, transform.lossyScale); } }
        internal override Vector3 Min { get { return Center - HalfExtent; } }
        internal override Vector3 Max { get { return Center + HalfExtent; } }
    }

    public static class Physics
    {
        /// <summary>The enabled colliders within radius of the point, in the x-y plane.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Host.Colliders().Where(c => c.DistanceTo(position) <= radius).ToArray();
        }

        /// <summary>The enabled colliders under the ray's point, in the x-y plane.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Host.Colliders().Where(c => c.DistanceTo(ray.origin) == 0).Select(c => new RaycastHit { collider = c }).ToArray();
        }

        /// <summary>The nearest collider along the ray; among equals, the first found.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = RaycastAll(ray).OrderBy(h => h.collider.Min.z).FirstOrDefault();
            return hit.collider != null;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing aloud; it is playing for its clip's length after Play (always, when looping).</summary>
    public class AudioSource : Behaviour
    {
        float startedAt = float.NaN;

        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying
        {
            get { return clip != null && !float.IsNaN(startedAt) && (loop || Time.unscaledTime - startedAt < clip.length); }
        }

        public void Play() { startedAt = Time.unscaledTime; }
        public void Stop() { startedAt = float.NaN; }

        void Awake()
        {
            if (playOnAwake && clip != null)
                Play();
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }
}
