/*
 * Runs the startup patch flow: it downloads a config from the CDN, then either connects to the
 * server or shows a blocking notice. When the server path arrives through the
 * "CompleteConnectServer" message, each listed local file is checked against a remote MD5
 * companion file. Missing or mismatched files are downloaded, together with three data files that
 * are always fetched. The data is then loaded and the Login scene opens. Status text and progress
 * go out as broadcasts that need no listener.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Patch : MonoBehaviour
{
	private const string _cdnAddress = "http://cdn.example/game/";
	private FadeInOut _fadeInOut;
	private string _defaultURL = string.Empty;

	/// <summary>
	/// Names are fetched under the Android folder of the server path and stored directly in
	/// persistent data.
	/// </summary>
	public string[] fileNames;

	/// MonoBehaviour Method ///
	void Awake()
	{
		_fadeInOut = GetComponent<FadeInOut>();
	}

	void OnEnable()
	{
		// Must be registered while enabled, since StartDownload only begins once this message
		// arrives.
		Messenger<string>.AddListener ("CompleteConnectServer", CompleteConnectServer);
	}

	void OnDisable()
	{
		Messenger<string>.RemoveListener ("CompleteConnectServer", CompleteConnectServer);
	}

	IEnumerator Start()
	{
		// Started by name so the config check runs alongside the fade-in; renaming the method
		// breaks this call.
		StartCoroutine("CheckNotice");

		yield return _fadeInOut.StartFadeIn(); 
		// The fade component stays off until StartDownload turns it back on for the fade-out.
		_fadeInOut.enabled = false;
	}

	/// Private Method ///
	IEnumerator CheckNotice()
	{
		Messenger<string>.Broadcast("SetTextState", Localization.instance.Get("CheckServerStatus"), MessengerMode.DONT_REQUIRE_LISTENER);

		WWW www = new WWW(_cdnAddress + "config.xml");
		yield return www;

		if(www.error == null)
		{
			StringReader stringXML = new StringReader(www.text);
			XmlTextReader xmlReader = new XmlTextReader(stringXML);
			xmlReader.XmlResolver = null;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(xmlReader);
				
			// Zero means connect; any other value shows the config text, and OK quits.
			int flag = int.Parse(xmlDoc.SelectSingleNode("config/flag").InnerText); 

			if(flag == 0) // 서버 IP 다운로드 성공 시
			{
				Messenger<string>.Broadcast("SetTextState", Localization.instance.Get("ConnectingServer"), MessengerMode.DONT_REQUIRE_LISTENER);

				string address = xmlDoc.SelectSingleNode("config/address").InnerText;
				ZombieServer.instance.ConnectServer(address);
			}
			else // 서버 공지사항 시
			{
				string text = xmlDoc.SelectSingleNode("config/text").InnerText;
				// Turns literal backslash-n sequences from the XML into real line breaks.
				text = text.Replace(@"\n", "\n");
							
				UINotice.instance.Show(Localization.instance.Get("UrgentAnnouncement"), text, UINotice.Mode.OK);
				UINotice.instance.onClickOK = RequestQuit;
			}
		}
		else // config download failed: retry or quit
		{
			UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ConnectingManual"), UINotice.Mode.YesNo);
			// Yes restarts this whole coroutine, downloading the config again.
			UINotice.instance.onClickYes = delegate() { StartCoroutine("CheckNotice"); };
			UINotice.instance.onClickNo = RequestQuit;
		}
	}

	void CompleteConnectServer(string connectPath)
	{
		// The trailing slash lets file paths be appended directly, so "host/patch" becomes
		// "host/patch/".
		_defaultURL = connectPath + "/";
		StartCoroutine("StartDownload");
	}

	IEnumerator StartDownload()
	{
		Messenger<string>.Broadcast("SetTextState", Localization.instance.Get("PatchText01"), MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<float>.Broadcast("UpdateProgress", 0f, MessengerMode.DONT_REQUIRE_LISTENER);

		string baseURL = _defaultURL + "Android/"; 
		Debug.Log("persistentDataPath=" + Application.persistentDataPath);

		// check file updated
		List<string> downloadList = new List<string>();
		for(int i = 0 ; i < fileNames.Length ; i++)
		{
			string localPath = Application.persistentDataPath + "/" + fileNames[i];

			// check exist file
			if(File.Exists(localPath))
			{
				// Swaps the extension for "crc", so "data.bin" is checked against "data.crc" at
				// the same path.
				string crcURL = Path.ChangeExtension(baseURL + fileNames[i], "crc");
				WWW www = new WWW(crcURL);
				yield return www;

				// If the crc download fails, the local file is kept and not queued.
				if(www.error == null)
				{
					if(!MD5Crypto.CompareMD5(MD5Crypto.MakeMD5(localPath), www.bytes))
					{
						Debug.Log("unmatch MD5=" + fileNames[i]);
						downloadList.Add(baseURL + fileNames[i]);
					}
					else
					{
						Debug.Log("match MD5=" + fileNames[i]);
					}
				}
			}
			else // add download list
			{
				Debug.Log("not found file=" + fileNames[i]);
				downloadList.Add(baseURL + fileNames[i]);
			}

			// Covers the check phase only; with 4 files it steps 0.25, 0.5, 0.75, 1.
			Messenger<float>.Broadcast("UpdateProgress", (i + 1f) / fileNames.Length, MessengerMode.DONT_REQUIRE_LISTENER);
		}

		// These three URLs are always added, whatever the checks found.
		downloadList.Add(GameData.productUrl);
		downloadList.Add(GameData.gameDataUrl);
		downloadList.Add(boss.data.url);


		// download updated files
		Debug.Log("downloadList.count=" + downloadList.Count);
		for(int i = 0 ; i < downloadList.Count ; i++)
		{
			Messenger<string>.Broadcast("SetTextState", string.Format(Localization.instance.Get("PatchText02"), i + 1, downloadList.Count), MessengerMode.DONT_REQUIRE_LISTENER);

			WWW www = new WWW(downloadList[i]);
			while(!www.isDone)
			{
				yield return www;
			}

			if(www.error == null)
			{
				// Saved under the URL's file name, overwriting any older copy; a failed download
				// is only logged and the loop goes on.
				string localPath = Application.persistentDataPath + "/" + Path.GetFileName(downloadList[i]);
				File.WriteAllBytes(localPath, www.bytes);
			}
			else
			{
				Debug.Log(string.Format("URL:{0} Error:{1}", downloadList[i], www.error));
			}


			Messenger<float>.Broadcast("UpdateProgress", (i + 1f) / downloadList.Count, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		Messenger<float>.Broadcast("UpdateProgress", 1f, MessengerMode.DONT_REQUIRE_LISTENER);

		Messenger<string>.Broadcast("SetTextState", Localization.instance.Get("PatchText03"), MessengerMode.DONT_REQUIRE_LISTENER);
		// Runs only after every download attempt has finished, so it reads the newly written
		// files.
		GameData.Load();
		boss.vehicle.fsm.manager.Load();

		_fadeInOut.enabled = true;
		yield return _fadeInOut.StartFadeOut();

		Application.LoadLevel("Login");
	}

	private void RequestQuit()
	{
		// The string must match the coroutine's name exactly; the short wait delays the quit by
		// 0.1 seconds.
		StartCoroutine("ApplitcationQuit");
	}

	IEnumerator ApplitcationQuit()
	{
		yield return new WaitForSeconds(0.1f);
		Application.Quit();
	}
}
