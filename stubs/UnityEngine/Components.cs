// Stand-ins for the Unity components and assets the scripts touch: animator parameters, audio,
// renderers, lights, particles, text assets and the camera. There is no renderer: art is a named
// blank placeholder, and sounds are printed as they play. Written for this project's scripts; not
// Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// Any parameter name is stored here and reads back what was set. Unity's Animator keeps
        /// only the parameters defined in its controller and logs a warning for an unknown name.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) ? (float)v : 0; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) ? (int)v : 0; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        float playedAt = -1;
        bool paused;

        public bool isPlaying
        {
            get
            {
                if (playedAt < 0 || paused || clip == null) return false;
                return loop || Time.unscaledTime - playedAt < clip.length;
            }
        }

        public void Play()
        {
            playedAt = Time.unscaledTime;
            paused = false;
            Host.Print("sound: " + (clip != null ? clip.name : "(none)") + (loop ? " (looped)" : ""));
        }

        public void Stop() { playedAt = -1; }
        public void Pause() { paused = playedAt >= 0; }
        public void PlayOneShot(AudioClip clip) { Host.Print("sound: " + (clip != null ? clip.name : "(none)")); }
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        internal float startTime;

        /// <summary>
        /// Alive here means the object is active and less than duration seconds of game time have
        /// passed since it woke or was reactivated. Unity's IsAlive instead reports whether
        /// particles are still living or being emitted.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            bool alive = gameObject.activeInHierarchy && Time.time - startTime < duration;
            return alive || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float[] layerCullDistances = new float[32];
        public int pixelWidth = 1280, pixelHeight = 720;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        float Focal { get { return pixelHeight / 2f / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3(position.x - pixelWidth / 2f, position.y - pixelHeight / 2f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // A point behind the camera gives x and y of -1 here, whereas Unity still projects it
            // and returns a negative z.
            if (local.z <= 0) return new Vector3(-1, -1, local.z);
            return new Vector3(pixelWidth / 2f + local.x * Focal / local.z, pixelHeight / 2f + local.y * Focal / local.z, local.z);
        }
    }

    public class StateMachineBehaviour : ScriptableObject { }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    // Gizmos draw in the editor's scene view only; the stand-in has no editor, so they draw nothing.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
