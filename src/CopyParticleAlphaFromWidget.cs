/*
 * Every frame rebuilds the particle start colour from the colour captured at Start, with its alpha
 * scaled by the widget's alpha; e.g. alpha 0.8 and widget alpha 0.5 give 0.4.
 */
using UnityEngine;

public class CopyParticleAlphaFromWidget : MonoBehaviour {
	
	[SerializeField] UIWidget target;
	
	ParticleSystem.MainModule myParticleSystem;
	
	Color originalColor;

	void Start () {
		myParticleSystem = GetComponent<ParticleSystem>().main;
		originalColor = myParticleSystem.startColor.color;
	}
	
	void Update () {
		myParticleSystem.startColor = new ParticleSystem.MinMaxGradient(new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a * target.alpha));
    }
	
}
