/*
 * Covers the screen with fadeTexture at an alpha that fades out or in over fadeTime. The alpha
 * starts at 1, so the screen stays covered until FadeIn runs.
 */
using UnityEngine;
using System.Collections;

public class FadeInOut : MonoBehaviour {
	public Texture fadeTexture;
	public float fadeTime;
	float _alphaFadeValue = 1.0f;
	
	public WaitForSeconds StartFadeIn() {
		StartCoroutine("FadeIn");
		// Callers can yield the returned WaitForSeconds to wait out the fade.
		return new WaitForSeconds(fadeTime);
	}
	
	public WaitForSeconds StartFadeOut() {
		StartCoroutine("FadeOut");
		return new WaitForSeconds(fadeTime);
	}
	
	IEnumerator FadeIn() {
		_alphaFadeValue = 1.0f;
		while (_alphaFadeValue > 0.0f) {
			_alphaFadeValue -= Time.deltaTime / fadeTime;
			yield return null;
		}
	}
	
	IEnumerator FadeOut() {
		_alphaFadeValue = 0.0f;
		while (_alphaFadeValue < 1.0f) {
			_alphaFadeValue += Time.deltaTime / fadeTime;
			yield return null;
		}
	}
	
	void OnGUI () {
		GUI.color = new Color(255.0f, 255.0f, 255.0f, _alphaFadeValue);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
	}
}
