// Stand-in of the Unity engine API: plain components and assets that hold state only (no rendering,
// physics simulation or audio output), and the camera's projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// The move happens at once here; Unity's MovePosition applies it during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 p) { position = p; }
        public void MoveRotation(Quaternion r) { rotation = r; }
        public void Sleep() { velocity = Vector3.zero; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, lastOneShot;
        public float pitch = 1, volume = 1, dopplerLevel = 1;
        public bool loop, isPlaying;
        /// <summary>
        /// isPlaying never turns back to false here, unlike Unity, where it clears when a
        /// non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// This always returns true; Unity's Animation.Play returns false when there is no clip to
        /// play.
        /// </summary>
        public bool Play() { return isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool enableEmission = true, isPlaying;
        public float duration = 5;

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Set(true, withChildren); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Set(false, withChildren); }

        void Set(bool playing, bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
                p.isPlaying = playing;
        }
    }

    public class Shader : Object
    {
        static Dictionary<string, float> globals = new Dictionary<string, float>();
        public static int globalMaximumLOD;
        /// <summary>
        /// Any name gives a new Shader here, while Unity's Shader.Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static float GetGlobalFloat(string name) { float v; return globals.TryGetValue(name, out v) ? v : 0; }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public bool HasProperty(string name) { return floats.ContainsKey(name) || colors.ContainsKey(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(0, 0, 0, 0); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] materialList;
        public Material[] materials { get { return materialList ?? (materialList = new[] { new Material(null) }); } set { materialList = value; } }
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
    }

    public class ConstantForce : Behaviour { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    // Built by the host, which sends OnCollisionEnter as the physics engine would.
    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider otherCollider;
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    // A perspective camera looking along its forward axis.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                // The camera is taken whether or not its Camera component is enabled, while
                // Unity's Camera.main takes only enabled cameras.
                GameObject go = Array.Find(Engine.objects.ToArray(), o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        // The view direction through a screen point, with z = 1 along the forward axis.
        Vector3 Direction(Vector3 screen)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (2 * screen.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * screen.y / Screen.height - 1) * tan;
            return transform.rotation * new Vector3(x, y, 1);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + Direction(screen) * screen.z; }
        public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position, Direction(screen)); }
    }
}
