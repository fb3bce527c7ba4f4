// Stand-in for the engine's animation, audio, particles, art holders and camera; own code, see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly HashSet<string> m_Triggers = new HashSet<string>();
        [NonSerialized] private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            m_Triggers.Remove(name);
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public bool GetBool(string name)
        {
            return m_Triggers.Contains(name);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;

        public AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        private float m_PlayingUntil = float.NegativeInfinity;

        public bool isPlaying
        {
            get { return Time.time < m_PlayingUntil; }
        }

        public void Play()
        {
            StartClip(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            StartClip(clip);
        }

        private void StartClip(AudioClip played)
        {
            if (played == null)
            {
                return;
            }
            m_PlayingUntil = Mathf.Max(m_PlayingUntil, Time.time + played.length);
        }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            // Nothing ever clears this flag, so isPlaying stays true after the first Play. In
            // Unity it turns false once the system stops.
            m_Playing = true;
        }
    }

    public class Sprite : Object
    {
        public Sprite()
        {
        }
    }

    public class Texture : Object
    {
        public Texture()
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material()
        {
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public static class Screen
    {
        public static int width
        {
            // The size is fixed here, unlike Unity, which reports the real screen or window size.
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// WorldToViewportPoint uses this fixed aspect, unlike Unity, which uses the camera's own
        /// aspect.
        /// </summary>
        private const float k_Aspect = 16f / 9f;

        public DepthTextureMode depthTextureMode;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Object found in FindObjectsOfType(typeof(Camera)))
                {
                    Camera camera = found as Camera;
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = local.z * MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = 0.5f + local.x / (2f * halfHeight * k_Aspect);
            float y = 0.5f + local.y / (2f * halfHeight);
            return new Vector3(x, y, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1f;
    }
}
