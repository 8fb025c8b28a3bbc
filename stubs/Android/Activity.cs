// Stands in for the Android activity (Kakao sign-in and Fenreto store/push/banner): each call answers by UnitySendMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Android
{
	public class UnityPlayer
	{
		/// <summary>
		/// Here currentActivity is an instance field set by the constructor, unlike Unity's Android
		/// UnityPlayer, where currentActivity is a static field.
		/// </summary>
		public Activity currentActivity;

		public UnityPlayer(Activity activity)
		{
			currentActivity = activity;
		}
	}

	public class Purchase
	{
		public string ItemId, OrderId, PurchaseToken, PurchaseDate;
	}

	public class Activity
	{
		public string KakaoObject = "[Singleton] Kakao", FenretoObject = "[Singleton] Fenreto";
		public int NextStatus;
		public bool Paid, AlarmPush = true;
		public List<string> Calls = new List<string>();
		public List<Purchase> Pending = new List<Purchase>();
		string tokenFile;

		public Activity(string dataFolder)
		{
			Directory.CreateDirectory(dataFolder);
			tokenFile = Path.Combine(dataFolder, "kakao_tokens.txt");
		}

		public void setTokens(string accessToken, string refreshToken)
		{
			Log("setTokens");
			string[] t = File.Exists(tokenFile) ? File.ReadAllLines(tokenFile) : new string[0];
			Kakao("OnCompleteSetTokens", t.Length < 2 ? "{}" : "{" + Field("access_token", t[0]) + "," + Field("refresh_token", t[1]) + "}");
		}

		public void login()
		{
			Log("login");
			int s = Status();
			if (s != 0)
			{
				Kakao("OnCompleteLogin", Answer(s));
				return;
			}
			string access = Guid.NewGuid().ToString("N"), refresh = Guid.NewGuid().ToString("N");
			File.WriteAllLines(tokenFile, new string[] { access, refresh });
			Kakao("OnCompleteLogin", "{\"status\":0," + Field("access_token", access) + "," + Field("refresh_token", refresh) + "}");
		}

		public void logout()
		{
			Log("logout");
			SignOff("OnCompleteLogout");
		}

		public void unregister()
		{
			Log("unregister");
			SignOff("OnCompleteUnregister");
		}

		public void localUser()
		{
			Log("localUser");
			int s = Status();
			Kakao("OnCompleteLocalUser", s != 0 ? Answer(s) : "{\"status\":0," + Player("1000", "Me", "talk1000", false) + "}");
		}

		public void friends()
		{
			Log("friends");
			int s = Status();
			Kakao("OnCompleteFriends", s != 0 ? Answer(s) : "{\"status\":0,\"app_friends_info\":[{" + Player("1001", "Alice", "talk1001", false) + "},{" + Player("1002", "Bob", "talk1002", false) + "},{" + Player("1003", "Carol", "talk1003", true) + "}],\"friends_info\":[{" + Player("2001", "Dave", "talk2001", false) + "},{" + Player("2002", "Erin", "talk2002", false) + "},{" + Player("2003", "Frank", "talk2003", false) + "}]}");
		}

		public void sendMessage(string receiverId, string message)
		{
			Log("sendMessage " + receiverId + " " + message);
			Kakao("OnCompleteSendMessage", Answer(Status()));
		}

		public void sendPaymentInfo(float price, string currency)
		{
			Log("sendPaymentInfo " + price + " " + currency);
			Kakao("OnCompleteSendPaymentInfo", Answer(Status()));
		}

		public void showBanner()
		{
			Log("showBanner");
		}

		public void hideBanner()
		{
			Log("hideBanner");
		}

		public void getAlarmPush()
		{
			Log("getAlarmPush");
			Fenreto("OnGetAlarmPush", "{\"Response\":\"0\",\"Message\":\"SUCCESS\"," + Field("AlarmPush", AlarmPush ? "1" : "0") + "}");
		}

		public void changeAlarmPush(bool alarmOn)
		{
			Log("changeAlarmPush " + alarmOn);
			AlarmPush = alarmOn;
			Fenreto("OnChangeAlarmPush", "{\"Response\":\"0\",\"Message\":\"SUCCESS\"}");
		}

		public void getRemainTransactions()
		{
			Log("getRemainTransactions");
			Fenreto("OnGetRemainTransactions", Purchases(Pending));
		}

		public void purchase(long transactionId, string itemId)
		{
			Log("purchase " + transactionId + " " + itemId);
			if (!Paid)
			{
				Fenreto("OnPurchase", "{\"Response\":\"1\",\"Message\":\"CANCELED\",\"IsPurchase\":\"0\",\"Purchases\":[]}");
				return;
			}
			Purchase p = new Purchase();
			p.ItemId = itemId;
			p.OrderId = transactionId.ToString();
			p.PurchaseToken = Guid.NewGuid().ToString("N");
			p.PurchaseDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			Pending.Add(p);
			Fenreto("OnPurchase", Purchases(new List<Purchase> { p }));
		}

		public void consumeItems(string transactionIds)
		{
			Log("consumeItems " + transactionIds);
			StringBuilder ids = new StringBuilder();
			foreach (string id in transactionIds.Split(','))
			{
				Pending.RemoveAll(p => p.OrderId == id);
				ids.Append(ids.Length == 0 ? "" : ",").Append(Str(id));
			}
			Fenreto("OnConsumeItems", "{\"Response\":\"0\",\"Message\":\"SUCCESS\",\"transactionIds\":[" + ids + "]}");
		}

		void SignOff(string method)
		{
			int s = Status();
			if (s == 0 && File.Exists(tokenFile))
			{
				File.Delete(tokenFile);
			}
			Kakao(method, Answer(s));
		}

		int Status()
		{
			int s = NextStatus;
			NextStatus = 0;
			return s;
		}

		static string Answer(int status)
		{
			return "{\"status\":" + status + "}";
		}

		static string Player(string id, string nickname, string talkId, bool blocked)
		{
			return Field("user_id", id) + "," + Field("nickname", nickname) + ",\"profile_image_url\":\"\"," + Field("hashed_talk_user_id", talkId) + ",\"message_blocked\":" + (blocked ? "true" : "false");
		}

		static string Purchases(List<Purchase> list)
		{
			StringBuilder sb = new StringBuilder("{\"Response\":\"0\",\"Message\":\"SUCCESS\",\"IsPurchase\":\"" + (list.Count > 0 ? "1" : "0") + "\",\"Purchases\":[");
			for (int i = 0; i < list.Count; i++)
			{
				Purchase p = list[i];
				sb.Append(i == 0 ? "{" : ",{").Append(Field("ItemId", p.ItemId)).Append(",").Append(Field("OrderId", p.OrderId)).Append(",").Append(Field("PurchaseToken", p.PurchaseToken)).Append(",").Append(Field("PurchaseDate", p.PurchaseDate)).Append("}");
			}
			return sb.Append("]}").ToString();
		}

		static string Field(string name, string value)
		{
			return Str(name) + ":" + Str(value);
		}

		static string Str(string s)
		{
			return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		void Log(string call)
		{
			Calls.Add(call);
			Debug.Log("Android: " + call);
		}

		void Kakao(string method, string json)
		{
			AndroidJavaClass.UnitySendMessage(Holder("Kakao", KakaoObject), method, json);
		}

		void Fenreto(string method, string json)
		{
			AndroidJavaClass.UnitySendMessage(Holder("Fenreto", FenretoObject), method, json);
		}

		static string Holder(string type, string fallback)
		{
			Type t = Type.GetType(type + ", Game");
			Component c = t == null ? null : UnityEngine.Object.FindObjectOfType(t) as Component;
			return c != null ? c.gameObject.name : fallback;
		}
	}
}
