/*
 * Stand-in for the game engine (UnityEngine): the built-in components that the scripts use.
 * Physics moves bodies in Engine.cs; the speaker prints the clips that it plays; cameras,
 * renderers and particles only hold their settings, as nothing is drawn.
 */
using System;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        internal Vector3 force, torque;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 f) { force = force + f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddTorque(float x, float y, float z) { torque = torque + new Vector3(x, y, z); }
    }

    public sealed class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>A box that turns with its object.</summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct ContactPoint
    {
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>The speaker: a clip played at a volume above zero is printed.</summary>
    public sealed class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;
        public int priority = 128;

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && volume > 0 && clip != null) Console.WriteLine("[Speaker] " + clip.name);
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public sealed class AnimationClip : Object
    {
        public float frameRate = 30;
        public float length = 1;
        public AnimationClip(string name) { this.name = name; }
    }

    public sealed class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1;
        public float time;
        internal bool playing;
    }

    /// <summary>Holds one clip; a playing clip's time runs with game time, and wraps where wrapMode is Loop.</summary>
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        AnimationState state;

        public AnimationState this[string name]
        {
            get
            {
                if (clip == null || clip.name != name) return null;
                if (state == null) state = new AnimationState { clip = clip };
                return state;
            }
        }

        public bool isPlaying { get { return state != null && state.playing; } }

        public void Play()
        {
            AnimationState s = clip == null ? null : this[clip.name];
            if (s != null && !s.playing) { s.playing = true; s.time = 0; }
        }

        public void Stop()
        {
            if (state != null) { state.playing = false; state.time = 0; }
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            state.time += deltaTime * state.speed;
            if (state.time > clip.length)
            {
                if (wrapMode == WrapMode.Loop) state.time %= clip.length;
                else Stop();
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public sealed class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        public Material material { get { return shared ?? (shared = new Material()); } }
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>The legacy particle emitter: its settings only, as nothing is drawn.</summary>
    public sealed class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission;
        public float maxEmission;
        public Vector3 worldVelocity;
    }
}
