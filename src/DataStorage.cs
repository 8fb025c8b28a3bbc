/*
 * Offers two ways to persist objects. One writes them as XML strings in PlayerPrefs under a key.
 * The other writes them as DES-encrypted BinaryFormatter files under Application.dataPath.
 * PlayerPrefs writes only reach disk once CommitData is called.
 */
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using System;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public class DataStorage {

	public static T LoadData<T> (string key) {
		if (PlayerPrefs.HasKey(key)) {
			XmlSerializer xs = new XmlSerializer(typeof(T));
			StringReader reader = new StringReader(PlayerPrefs.GetString(key));
			return (T)xs.Deserialize(reader);
		}
		else {
			// A missing key yields a fresh instance instead of null, so T needs a public
			// parameterless constructor.
			return (T)Activator.CreateInstance(typeof(T));
		}
	}
	public static void SaveData<T> (string key, T source) {
		XmlSerializer xs = new XmlSerializer(typeof(T));
		StringWriter writer = new StringWriter();
		xs.Serialize(writer, source);
		// This only stages the value; nothing is flushed until CommitData runs.
		PlayerPrefs.SetString(key, writer.ToString());
	}
	public static void ClearData (string key) {
		PlayerPrefs.DeleteKey(key);
	}
	public static void CommitData () {
		PlayerPrefs.Save();
	}
	
	public static T LoadBinData<T> (string filename, string key) {
		if (!File.Exists(Application.dataPath + "/" + filename)) {
			Debug.Log(string.Format("File({0}) does not exists", filename));
			// A missing file is logged and gives default(T), which is null for reference types.
			return default(T);
		}
		
		FileStream fileObj = null;
		CryptoStream crypto = null;

		try {
			fileObj = new FileStream(Application.dataPath + "/" + filename, FileMode.Open);
			
			DESCryptoServiceProvider des = null;
			des = new DESCryptoServiceProvider();
			// The same key bytes serve as both Key and IV, so the key string must encode to
			// exactly the DES block and key size of 8 ASCII bytes.
			des.Key = Encoding.ASCII.GetBytes(key);
			des.IV = Encoding.ASCII.GetBytes(key);

			try {
				crypto = new CryptoStream(fileObj, des.CreateDecryptor(), CryptoStreamMode.Read);
			}
			catch (CryptographicException ex) {
				Debug.Log(ex.Message);
				// The error is logged and rethrown, so the finally block still closes the file.
				throw;
			}
			
			BinaryFormatter bin = new BinaryFormatter();
			return (T)bin.Deserialize(crypto);
		}
		finally {
			// The crypto stream is closed before the file it wraps.
			if (crypto != null)
				crypto.Close();
			if (fileObj != null)
				fileObj.Close();
		}
	}
	
	public static void SaveBinData <T> (string filename, T source, string key) {
		FileStream fileObj = null;
		CryptoStream crypto = null;

		try {
			// FileMode.Create replaces any existing file of that name.
			fileObj = new FileStream(Application.dataPath + "/" + filename, FileMode.Create);
			
			DESCryptoServiceProvider des = null;
			des = new DESCryptoServiceProvider();
			des.Key = Encoding.ASCII.GetBytes(key);
			des.IV = Encoding.ASCII.GetBytes(key);
			
			crypto = new CryptoStream(fileObj, des.CreateEncryptor(), CryptoStreamMode.Write);
			
			BinaryFormatter bin = new BinaryFormatter();
			bin.Serialize(crypto, source);
		}
		finally {
			if (crypto != null)
				crypto.Close();
			if (fileObj != null)
				fileObj.Close();
		}
	}
}
