// Part of the stand-in for the Unity engine: physics bodies, colliders, renderers, lights, particles,
// animation and audio. These components only record the values set on them: no physics, no
// rendering, no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		// A force acts over one physics step on a body of mass 1.
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider { }

	// Made by the host when it delivers a contact (OnCollisionEnter and the like).
	public class Collision
	{
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;

		public Collision(GameObject other) { gameObject = other; }
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public Material material;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public bool receiveShadows = true;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float widthMultiplier = 1f;
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class ParticleSystem : Component
	{
		private LayerMask collidesWith = -1;

		// Record: particles emitted so far.
		public int emitCount;

		public void Play() { }
		public void Emit(int count) { emitCount += count; }

		public CollisionModule collision => new CollisionModule(this);

		// Writes through to its system, as Unity's modules do.
		public struct CollisionModule
		{
			private readonly ParticleSystem system;
			internal CollisionModule(ParticleSystem system) { this.system = system; }
			public LayerMask collidesWith
			{
				get { return system.collidesWith; }
				set { system.collidesWith = value; }
			}
		}
	}

	public class AnimationClip : Object { }

	public class Animation : Behaviour
	{
		public AnimationClip clip;

		public void Play() { }
		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		// Record of every one-shot played: its clip and the source's volume at that time.
		public struct OneShot
		{
			public AudioClip clip;
			public float volume;
		}
		public List<OneShot> oneShots = new List<OneShot>();

		bool paused;

		public void Play() { isPlaying = true; paused = false; }
		public void Pause() { paused |= isPlaying; isPlaying = false; }
		public void UnPause() { isPlaying |= paused; paused = false; }
		public void Stop() { isPlaying = paused = false; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(new OneShot { clip = clip, volume = volume }); }
	}

	public class Sprite : Object { }

	public enum TextAnchor { LowerLeft = 6, LowerCenter = 7 }
}
