using UnityEngine;

/// <summary>
/// The explosion of a WeaponUnite shot: WeaponUnite sends it the shot's level colour with
/// RequireReceiver, and it tints its particles with it.
/// </summary>
public class ExplosionColor : MonoBehaviour {
	void SetColor(Color _color) {
		if(GetComponent<ParticleSystem>()) {
			GetComponent<ParticleSystem>().startColor = _color;
		}
	}
}
