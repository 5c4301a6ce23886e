// Stand-in for the game engine's rendering, physics and asset types (UnityEngine). It draws
// nothing: meshes, materials, cameras and colliders keep their data, ray casts test mesh colliders'
// triangles for real, and a screen capture writes a blank image. Not the engine's code.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
        public Material(string name) => this.name = name;
        public Material(Material source) : this(source.name) { foreach (var c in source.colors) colors[c.Key] = c.Value; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownCopy;

        public Material sharedMaterial { get => shared; set { shared = value; ownCopy = false; } }

        /// <summary>The renderer's own copy of its material, made on first use, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!ownCopy && shared != null) { shared = new Material(shared); ownCopy = true; }
                return shared;
            }
            set => sharedMaterial = value;
        }

        /// <summary>The world box around the mesh of this object's MeshFilter.</summary>
        public Bounds bounds
        {
            get
            {
                Mesh m = GetComponent<MeshFilter>()?.sharedMesh;
                return m == null || m.vertices.Length == 0 ? new Bounds(transform.position, Vector3.zero) : Bounds.FromPoints(m.vertices.Select(transform.TransformPoint));
            }
        }

        internal override void OnCloned() => ownCopy = false;
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public static class Physics
    {
        /// <summary>The nearest hit of the ray on the triangles of the active mesh colliders.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (MeshCollider c in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MeshCollider>()))
            {
                if (c.sharedMesh == null) continue;
                Vector3[] v = c.sharedMesh.vertices.Select(c.transform.TransformPoint).ToArray();
                int[] t = c.sharedMesh.triangles;
                for (int i = 0; i + 2 < t.Length; i += 3)
                    if (Intersect(ray, v[t[i]], v[t[i + 1]], v[t[i + 2]], out float d) && d < best)
                    {
                        best = d;
                        hitInfo = new RaycastHit { point = ray.GetPoint(d), collider = c };
                    }
            }
            return hitInfo.collider != null;
        }

        // Moller-Trumbore, both faces.
        static bool Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float distance)
        {
            distance = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-12f) return false;
            Vector3 s = ray.origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(ray.direction, q) / det;
            if (w < 0 || u + w > 1) return false;
            distance = Vector3.Dot(e2, q) / det;
            return distance > 0;
        }
    }

    public static class Graphics
    {
        /// <summary>Draws nothing: the stand-in has no renderer.</summary>
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float fieldOfView = 60f;

        /// <summary>The first active, enabled camera in the hierarchy.</summary>
        public static Camera main => Engine.AllObjects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled);

        /// <summary>A perspective ray from the camera through a pixel of the screen.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f), aspect = (float)Screen.width / Screen.height;
            Vector3 dir = new Vector3((2f * pos.x / Screen.width - 1f) * tan * aspect, (2f * pos.y / Screen.height - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.WorldSpace;
        public Camera worldCamera;
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) => state = stateName;
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size of a PNG image; other data leaves the texture as it is.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>As the engine: a rect outside the texture is refused.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height
                ? throw new ArgumentException($"Could not create sprite ({rect.x}, {rect.y}, {rect.width}, {rect.height}) from a {texture.width}x{texture.height} texture.")
                : new Sprite { texture = texture, rect = rect };
    }

    public static class Resources
    {
        /// <summary>An image under the data folder's Resources, by its path without extension; null when none is found.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null || typeof(T) != typeof(Sprite)) return null;
            Texture2D texture = new Texture2D(0, 0);
            texture.LoadImage(File.ReadAllBytes(file));
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) as T;
        }
    }

    public static class ScreenCapture
    {
        // A blank 1 x 1 PNG image.
        static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg==");

        /// <summary>The stand-in renders nothing, so the file holds a blank image.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, blank);
            Debug.Log("Screenshot saved: " + filename);
        }
    }
}
