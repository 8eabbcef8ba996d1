/*
 * Times out an object after each enable: after Delay seconds it goes back to the particle pool
 * under the pool root, or, if despawn is false, it is destroyed after a second Delay.
 */
using System.Collections;
using UnityEngine;

public class DestroyObject : MonoBehaviour {
	#region Variables
	public float Delay;
	public bool despawn = true;
	#endregion

	#region Statics
	private void OnEnable () {
		// Stopping first keeps repeated enables from running overlapping timers.
		StopCoroutine ("DespawnObject");
		StartCoroutine ("DespawnObject");
	}

	IEnumerator DespawnObject () {
		if (this.transform != null && this.transform.gameObject != null) {
			yield return new WaitForSeconds (Delay);

			if (despawn) {
				ParticleSpawner.ParticlePool.Despawn (this.transform);
				this.transform.SetParent (ParticleSpawner.PartiplePoolRoot);
			} else {
				// Destroyed objects thus last twice Delay, for example 2 seconds when Delay is 1.
				yield return new WaitForSeconds (Delay);
				Destroy (this.gameObject);
			}
		}
	}
	#endregion
}
