// Unity engine stand-in: built-in components that only keep their state (no rendering, sound or physics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool m_Playing;
        float m_End, m_Left;
        // 不循环的声音放完 clip.length 秒后停
        public bool isPlaying { get { return m_Playing && (loop || Time.time <= m_End + 1e-4f); } }
        public void Play() { m_Playing = clip != null; m_End = Time.time + (m_Left > 0 ? m_Left : clip != null ? clip.length : 0); m_Left = 0; }
        public void Stop() { m_Playing = false; m_Left = 0; }
        public void Pause() { if (isPlaying) m_Left = Math.Max(m_End - Time.time, 1e-3f); m_Playing = false; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public readonly List<Vector3> Torques = new List<Vector3>();
        /// <summary>
        /// Only records the torque in Torques; nothing rotates, unlike Unity, where the physics
        /// step spins the body.
        /// </summary>
        public void AddTorque(Vector3 torque) { Torques.Add(torque); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }
}
