/*
 * Scales the attached ParticleSystem's start size and start speed up or down by a fraction of
 * their current values, doing nothing when there is no ParticleSystem.
 */
using UnityEngine;

public class ParticleScale: MonoBehaviour {

	private ParticleSystem _particle;

	public float scaleStep = 0.1f;

	public void UpdateScale(float mod){
		if (particle == null) {
			return;
		}
		particle.startSize = particle.startSize + particle.startSize * mod;
		particle.startSpeed = particle.startSpeed + particle.startSpeed * mod;
	}

	public void ReduceScale(float mod){
		if (particle == null) {
			return;
		}
		// Each call scales the current value, so the two methods do not cancel: going up by 0.1
		// and then down by 0.1 turns size 2 into 2.2 and then 1.98.
		particle.startSize = particle.startSize - particle.startSize * mod;
		particle.startSpeed = particle.startSpeed - particle.startSpeed * mod;
	}

	public ParticleSystem particle{
		get{
			if (_particle == null) {
				_particle = GetComponent<ParticleSystem> ();
			}
			return _particle;
		}
	}
}
