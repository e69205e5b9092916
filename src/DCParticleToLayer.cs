/*
 * Applies sortingLayerName to the particle system's Renderer each time it is enabled; Awake looks
 * for the system on this object if none is assigned.
 */
using UnityEngine;

public class DCParticleToLayer : MonoBehaviour {
	public ParticleSystem ptcSystem;
	public string sortingLayerName;
	
	void Awake () {
		if(ptcSystem == null) {
			ptcSystem = gameObject.GetComponent<ParticleSystem>();
		}
	}
	
	void OnEnable () {
		ptcSystem.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
	}
}
