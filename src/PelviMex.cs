/*
 * Sends one game log event to a remote collector as an HTTP POST without waiting for it. Log
 * builds a JSON object with LitJson, puts it in the body field of a form-encoded string and starts
 * the request asynchronously.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net;


public class PelviMex : MonoBehaviour {

	/// <summary>
	/// Endpoint for every Log call; as a public static field it can be reassigned before logging.
	/// </summary>
	public static string baseUrl = "http://gamelog.example";
	
	public static void Log(int logId, int logDetailId, string channelUserId, string logDesc)
	{
		StringBuilder sb = new StringBuilder();
		LitJson.JsonWriter jsonWriter = new LitJson.JsonWriter(sb);
		jsonWriter.WriteObjectStart();
		jsonWriter.WritePropertyName("I_GameCode");
		jsonWriter.Write("zomnight");
		jsonWriter.WritePropertyName("I_LogId");
		jsonWriter.Write(logId);
		jsonWriter.WritePropertyName("I_LogDetailId");
		jsonWriter.Write(logDetailId);
		jsonWriter.WritePropertyName("I_ChannelUserId");
		jsonWriter.Write(channelUserId);
		// The same channelUserId fills both I_ChannelUserId and I_PCSeq.
		jsonWriter.WritePropertyName("I_PCSeq");
		jsonWriter.Write(channelUserId);
		jsonWriter.WritePropertyName("I_LogDes");
		jsonWriter.Write(logDesc);
		jsonWriter.WritePropertyName("I_ConnectIP");
		jsonWriter.Write("0");
		jsonWriter.WriteObjectEnd();
		
		string parameters = "destination=fenreto.mobile.gameLog&gamecode=zomnight&body=" + sb.ToString();
		Debug.Log("parameters=" + parameters);
		
		HttpWebRequest webRequest = WebRequest.Create(baseUrl) as HttpWebRequest;
		webRequest.Method = "POST";
		webRequest.ContentType = "application/x-www-form-urlencoded";
		
		byte[] data = Encoding.UTF8.GetBytes(parameters);
		
		// Log returns right after this call. Writing the body and fetching the response happen
		// later in callbacks, and the response is disposed without being read.
		webRequest.BeginGetRequestStream (delegate(IAsyncResult result) {
			using (System.IO.Stream requestStream = webRequest.EndGetRequestStream(result))
			{
				requestStream.Write(data, 0, data.Length);
			}
			
			webRequest.BeginGetResponse (delegate(IAsyncResult responseResult) {
				using (HttpWebResponse webResponse = webRequest.EndGetResponse(responseResult) as HttpWebResponse)
				{
				}
			}, null);
		}, null);
	}
}
