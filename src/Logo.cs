/*
 * Fades the logo scene in, then on the NextScene event fades out and loads the Patch scene.
 * Without a FadeInOut both fades are skipped and the load happens at once.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour
{
	FadeInOut _fadeInOut = null;

	void Awake()
		{		
		_fadeInOut = GetComponent<FadeInOut> ();
		}

	void OnEnable()
		{
		Messenger.AddListener ("NextScene", NextScene);
		}
	
	void OnDisable()
		{
		Messenger.RemoveListener ("NextScene", NextScene);
		}

	IEnumerator Start()
		{
		if (_fadeInOut != null)
			{
			yield return _fadeInOut.StartFadeIn ();
			}
		}

	void NextScene()
		{
		StartCoroutine ("LoadPatchScene");
		}

	IEnumerator LoadPatchScene ()
		{
		if (_fadeInOut != null)
			{
			_fadeInOut.enabled = true;
			yield return _fadeInOut.StartFadeOut ();
			}

		Application.LoadLevel ("Patch");
		}
	}
