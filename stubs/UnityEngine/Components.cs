// Stand-in for UnityEngine (Unity engine): built-in components and assets (Camera, renderers, mesh, colliders, audio, Gizmos, TextAsset)
namespace UnityEngine
{
    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    // Screen and world share one plain space: the conversions are identities.
    public class Camera : Behaviour
    {
        static Camera found;

        // The enabled camera on an active object named "Main Camera"; where the scene has none, a blank one.
        public static Camera main
        {
            get
            {
                if (found && found.isActiveAndEnabled) return found;
                found = null;
                foreach (GameObject g in EngineLoop.roots)
                    foreach (Camera c in g.GetComponentsInChildren<Camera>())
                        if (found is null && c.enabled && c.go.name == "Main Camera") found = c;
                return found ?? (found = GameObject.MakeBlank("Main Camera", null).AddComponent<Camera>());
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
    }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider { }
    public class Collider2D : Behaviour { }

    // Nothing is drawn.
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    // No sound is made: a source only holds its settings.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}
