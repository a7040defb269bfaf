// Stand-in for the Unity engine's camera, renderers, particles, animator and sprites: they keep their state;
// nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Screen size is fixed at 1280 by 720 here; Unity uses the camera's real pixel size.
        /// </summary>
        const float Width = 1280f, Height = 720f;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots)
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public override string ToString() { return "camera fov=" + fieldOfView; }

        public Ray ViewportPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x * 2f - 1f) * tan * Width / Height, (position.y * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            return new Vector3((local.x / (z * tan * Width / Height) + 1f) * 0.5f * Width, (local.y / (z * tan) + 1f) * 0.5f * Height, local.z);
        }
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [System.NonSerialized] Material m_Material;
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float startWidth = 1f, endWidth = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool isPlaying { get; private set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (withChildren) foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = true;
        }
        /// <summary>
        /// Stops only this system; Unity's Stop also stops child systems by default, as Play does
        /// here.
        /// </summary>
        public void Stop() { isPlaying = false; }
    }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        public bool applyRootMotion = true;
        [System.NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        [System.NonSerialized] string playedState;

        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && (bool)v; }
        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        /// <summary>
        /// Only records the name for ToString; Unity switches the animator into that state.
        /// </summary>
        public void Play(string stateName) { playedState = stateName; }

        public override string ToString()
        {
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, object> p in m_Parameters) values.Add(p.Key + "=" + p.Value);
            if (playedState != null) values.Add("played " + playedState);
            return "animator " + string.Join(" ", values);
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
