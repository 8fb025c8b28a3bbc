/*
 * Fades the shop scene in; either button fades out, sets the server's ranking and survival dirty
 * flags and loads the Loading scene.
 */
using UnityEngine;
using System.Collections;

public class Shop : MonoBehaviour
{
	FadeInOut _fadeInOut;

	IEnumerator Start()
	{
		_fadeInOut = GetComponent<FadeInOut>();
		yield return _fadeInOut.StartFadeIn();
		_fadeInOut.enabled = false;
	}

	/// UI Event Method ///
	void OnButtonRestart()
	{
		// Restart and main menu both take the same route to the Loading scene.
		StartCoroutine("LoadLoadingScene");
	}

	void OnButtonMainMenu()
	{
		StartCoroutine("LoadLoadingScene");
	}

	private IEnumerator LoadLoadingScene()
	{
		_fadeInOut.enabled = true;
		yield return _fadeInOut.StartFadeOut();

		ZombieServer.instance.isDirtyRanking = true;
		ZombieServer.instance.isDirtySurvival = true;
		Application.LoadLevel("Loading");
	}
}
