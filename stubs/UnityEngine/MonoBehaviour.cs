// Part of the stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts.
// Its messages (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy...)
// are found by name and called by the engine (see Engine.cs).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by the engine.
		internal bool awoken;     // Awake has been called
		internal bool live;       // OnEnable has been called and OnDisable not since
		internal bool started;    // Start has been called

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
		public void StopAllCoroutines() => Coroutines.StopAll(this);
	}
}
