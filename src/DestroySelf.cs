using UnityEngine;

/// <summary>
/// Destroys its object once its effect has played.
/// </summary>
public class DestroySelf : MonoBehaviour
{
	/// <summary>
	/// The lifetime is the longest duration among the particle systems under the object.
	/// </summary>
	public void SetLifetime_EffectDuration()
	{
		float lifetime = 0f;
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			lifetime = Mathf.Max(lifetime, particle.main.duration);
		}
		Destroy(gameObject, lifetime);
	}
}
