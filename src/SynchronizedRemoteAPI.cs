/*
 * Extends RemoteAPI with asynchronous HTTP calls whose replies are collected on background
 * callbacks and handed out later on the thread that calls Update. Requests go through
 * HttpWebRequest with the shared Cookies; string replies go into ResponseQueue, and binary
 * replies, paired with their callbacks, go into ResponseDataQueue. Update must be called regularly
 * to drain both queues and fire OnSynchronizedResponse or each data callback. Queries and replies
 * are scrambled by a repeating-key XOR over keyString, which is its own inverse, so Encrypt and
 * Decrypt are the same operation.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Net;
using System.Collections.Generic;

public class SynchronizedRemoteAPI : RemoteAPI
{
    public delegate void SynchronizedResponse(string response);
    public delegate void SynchronizedResponseData(byte[] data);

    /// <summary>
    /// Starts as an empty delegate so Update can invoke it with no null check; assign or add a
    /// handler to receive string replies.
    /// </summary>
    public SynchronizedResponse OnSynchronizedResponse = delegate(string a)
    {
    };

    /// <summary>
    /// Both queues are created here, before any request can enqueue into them.
    /// </summary>
    public SynchronizedRemoteAPI(string remoteUrl, string certFilePath)
        : base(remoteUrl, certFilePath)
    {
        ResponseQueue = new Queue();
        ResponseDataQueue = new Queue();
    }

    /// <summary>
    /// XOR key shared by every Encrypt and Decrypt call; it is converted with Encoding.Default, so
    /// both ends must derive the same key bytes.
    /// </summary>
    public static string keyString = "XOR_KEY_PLACEHOLDER";

    /// <summary>
    /// Appended as the sequence field to every request this class builds; no method in this class
    /// changes it.
    /// </summary>
    public static int sequence = 1;
   
    // response string queue
    private Queue ResponseQueue
    {
        get;
        set;
    }

    // response binary data queue
    private Queue ResponseDataQueue
    {
        get;
        set;
    }

    // response signal query
    public bool Update()
    {
        // Each Queue.Synchronized wrapper locks the underlying queue's SyncRoot, so these wrappers
        // and the ones used by the background callbacks exclude each other on every call.
        Queue Async = Queue.Synchronized(ResponseQueue);
        while (0 < Async.Count)
        {
            var response = Async.Dequeue() as string;
            // This class only enqueues strings here; a null result ends this pass and leaves any
            // later entries for the next Update.
            if (response == null)
            {
                break;
            }
            OnSynchronizedResponse(response);
        }
        Queue AsyncData = Queue.Synchronized(ResponseDataQueue);
        while (0 < AsyncData.Count)
        {
            var responsedata = AsyncData.Dequeue() as ResponseData;
            if (responsedata == null)
            {
                break;
            }
            // Binary replies are decrypted here, on the consumer's thread, because GetDataAsync
            // queued them raw.
            responsedata.OnSynchronizedResponseData(Decrypt(responsedata.Buffer));        
        }
        return true;
    }

    /// <summary>
    /// Shared completion path for the string-reply requests: it reads the whole body, decrypts it
    /// unless it starts with '{', decodes it as UTF-8 and queues it for Update. Errors from
    /// EndGetResponse are raised on the background thread, and no string is queued for that
    /// request.
    /// </summary>
    public void GetResponseAsync(HttpWebRequest request)
    {
        request.BeginGetResponse(delegate(System.IAsyncResult result)
        {
            using (var responses = request.EndGetResponse(result) as HttpWebResponse)
            {
                using (Stream responseStream = responses.GetResponseStream())
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // The body is copied in 10240-byte chunks until Read returns 0, so replies
                        // of any length are gathered whole.
                        byte[] buffer = new byte[10240];
                        int numBytesRead;
                        while (0 < (numBytesRead = responseStream.Read(buffer, 0, buffer.Length)))
                        {
                            memoryStream.Write(buffer, 0, numBytesRead);
                        }
                        byte[] data = memoryStream.ToArray();
                        // A body starting with '{' is kept as plain text; any other non-empty body
                        // is XOR-decrypted, and an empty body becomes an empty string.
                        if (data.Length > 0 && data[0] != '{')
                            data = Decrypt(data);
                        Queue.Synchronized(ResponseQueue).Enqueue(System.Text.Encoding.UTF8.GetString(data));
                    }
                }
            }
        }, null);
    }

    // simply get
    public void GetAsync(string parameters, bool isSequence = true)
    {
        // The sequence is added before encryption, so it travels inside the encode value.
        if (isSequence)
        {
            parameters += string.Format("&sequence={0}", sequence);
        }
        // The whole query, apitype and sequence included, becomes one URL-escaped encode
        // parameter, e.g. apitype=fileList&sessionid=s&sequence=1 is XORed and sent as ?encode=
        // followed by the escaped result.
        parameters = "encode=" + WWW.EscapeURL(Encrypt(parameters));
        string madrequestURL = string.Format("{0}?{1}", RemoteUrl, parameters);
        HttpWebRequest request = WebRequest.Create(madrequestURL) as HttpWebRequest;
        request.Method = "GET";
        request.ContentType = "application/x-www-form-urlencoded";
        request.CookieContainer = Cookies;
        SetCertificate(request);
        GetResponseAsync(request);
    }

    // post
    public void PostAsync(string parameters, bool isSequence = true)
    {
        if (isSequence)
        {
            parameters += string.Format("&sequence={0}", sequence);
        }
        HttpWebRequest request = WebRequest.Create(RemoteUrl) as HttpWebRequest;
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        request.CookieContainer = Cookies;
        SetCertificate(request);
        // Same encoding as GetAsync, but the encode text is sent in the request body.
        parameters = "encode=" + WWW.EscapeURL(Encrypt(parameters));
        byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(parameters);
        // ContentLength must be set before the request stream is opened and must equal the bytes
        // written below.
        request.ContentLength = postBytes.Length;
        // The body is written in the request-stream callback, and only after that stream is closed
        // does reading the response start.
        request.BeginGetRequestStream(delegate(System.IAsyncResult result)
        {
            using (Stream requestStream = request.EndGetRequestStream(result))
            {
                requestStream.Write(postBytes, 0, postBytes.Length);
            }
            GetResponseAsync(request);
        }, null);
    }

    // json post
    public void JsonPostAsync(string url, byte[] datas, bool isSequence = true)
    {
        if (isSequence)
        {
            url += string.Format("&sequence={0}", sequence);
        }

        // url is appended directly to RemoteUrl, so it must already carry its path and query for
        // the appended sequence field to land in a valid query; the body is sent as given, without
        // encryption.
        HttpWebRequest request = WebRequest.Create(RemoteUrl + url) as HttpWebRequest;
        request.Method = "POST";
        request.KeepAlive = true;
        request.CookieContainer = Cookies;
        request.ContentType = "application/json; charset=utf-8";
        request.BeginGetRequestStream(delegate(System.IAsyncResult result)
        {

            using (Stream requestStream = request.EndGetRequestStream(result))
            {
                requestStream.Write(datas, 0, datas.Length);
            }

            GetResponseAsync(request);
        }, null);
    }

    // data post
    public void DataPostAsync(List<KeyValuePair<string, string>> parameterKeyValues, KeyValuePair<string, string> dataKeyValue, byte[] datas)
    {
        // The boundary is made per request from the current tick count in hex and must not occur
        // inside any field value or the data.
        var boundary = "----------------------------" + System.DateTime.Now.Ticks.ToString("x");
        // This adds to the caller's list, so passing the same list again would carry a second
        // sequence field.
        parameterKeyValues.Add(new KeyValuePair<string, string>("sequence", sequence.ToString()));
        HttpWebRequest request = WebRequest.Create(RemoteUrl) as HttpWebRequest;
        request.Method = "POST";
        request.KeepAlive = true;
        request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
        request.CookieContainer = Cookies;
        SetCertificate(request);
        // ContentLength is summed from the exact byte arrays written later: fields, file header,
        // data and closing boundary; any change to what is written must be mirrored in this total.
        request.ContentLength = 0;
        var parameterformdata = string.Empty;
        foreach (KeyValuePair<string, string> keyvalue in parameterKeyValues)
        {
            // Every part, the first included, is opened by CRLF, two dashes and the boundary.
            parameterformdata += string.Format("\r\n--{2}\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}", keyvalue.Key, keyvalue.Value, boundary);
        }
        var parameterbytes = System.Text.Encoding.UTF8.GetBytes(parameterformdata);
        request.ContentLength += parameterbytes.Length;
        var headerTemplate = string.Format("\r\n--{2}\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n", dataKeyValue.Key, dataKeyValue.Value, boundary);
        byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(headerTemplate);
        request.ContentLength += headerbytes.Length + datas.Length;
        // The boundary followed by two dashes closes the multipart body.
        byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes(string.Format("\r\n--{0}--\r\n", boundary));
        request.ContentLength += boundarybytes.Length;
        request.BeginGetRequestStream(delegate(System.IAsyncResult result)
        {
            using (Stream requestStream = request.EndGetRequestStream(result))
            {
                // Write order must match the parts counted into ContentLength above.
                requestStream.Write(parameterbytes, 0, parameterbytes.Length);
                requestStream.Write(headerbytes, 0, headerbytes.Length);
                requestStream.Write(datas, 0, datas.Length);
                requestStream.Write(boundarybytes, 0, boundarybytes.Length);
            }
            GetResponseAsync(request);
        }, null);
    }

    /// <summary>
    /// Pairs a raw reply buffer with the callback that asked for it, so Update can deliver each
    /// binary reply to its own requester.
    /// </summary>
    class ResponseData
    {
        public SynchronizedResponseData OnSynchronizedResponseData = delegate(byte[] a)
        {
        };
        public byte[] Buffer
        {
            get;
            set;
        }
    }
    // get data
    public void GetDataAsync(string parameters, SynchronizedResponseData callback)
    {
        // Unlike GetAsync, the sequence is always added and the query is sent in clear; the reply
        // is queued undecrypted, and Update decrypts it before calling callback.
        parameters += string.Format("&sequence={0}", sequence);
        HttpWebRequest request = WebRequest.Create(string.Format("{0}?{1}", RemoteUrl, parameters)) as HttpWebRequest;
        request.Method = "GET";
        request.ContentType = "application/x-www-form-urlencoded";
        request.CookieContainer = Cookies;
        SetCertificate(request);
        request.BeginGetResponse(delegate(System.IAsyncResult result)
        {
            using (var responses = request.EndGetResponse(result) as HttpWebResponse)
            {
                using (Stream responseStream = responses.GetResponseStream())
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        byte[] buffer = new byte[10240];
                        int numBytesRead;
                        while (0 < (numBytesRead = responseStream.Read(buffer, 0, buffer.Length)))
                        {
                            memoryStream.Write(buffer, 0, numBytesRead);
                        }
                        var response = new ResponseData();
                        response.OnSynchronizedResponseData = callback;
                        response.Buffer = memoryStream.ToArray();
                        Queue.Synchronized(ResponseDataQueue).Enqueue(response);
                    }
                }
            }
        }, null);
    }

    public static string GetEncryptURL(string url)
    {
        // Returns encode= plus the XORed text without URL escaping, unlike what GetAsync and
        // PostAsync send.
        return "encode=" + Encrypt(url);
    }
    /// <summary>
    /// XORs each UTF-8 byte of the input with the key bytes in turn and wraps back to the start of
    /// the key, so with a 3-byte key the fourth input byte uses key byte 1 again. Each result byte
    /// becomes one char, so the output has one char per input byte.
    /// </summary>
    public static string Encrypt(string stringForEncrypting)
    {
        byte[] bytesForEncrypting = System.Text.Encoding.UTF8.GetBytes(stringForEncrypting);
        byte[] byKey = System.Text.Encoding.Default.GetBytes(keyString);

        char[] stringForDecrypting = new char[bytesForEncrypting.Length];

        int i = 0;
        int j = 0;
        foreach (char bIn in bytesForEncrypting)
        {
            if (byKey.Length == i)
            {
                i = 0;
            }
            stringForDecrypting[j++] = (char)(bIn ^ byKey[i++]);
        }
        return new string(stringForDecrypting);
    }
    public static string Decrypt(string stringForDecrypting)
    {
        // XOR with the same key restores the input, so decrypting is the same call.
        return Encrypt(stringForDecrypting);
    }

    /// <summary>
    /// Byte version of the same repeating-key XOR; the output is as long as the input, and an empty
    /// input gives an empty array.
    /// </summary>
    public static byte[] Encrypt(byte[] bytesForEncrypting)
    {
        byte[] byKey = System.Text.Encoding.Default.GetBytes(keyString);
        byte[] bytesForDecrypting = new byte[bytesForEncrypting.Length];

        int i = 0;
        int j = 0;
        // Each byte widens to a char in the range 0 to 255, so the XOR result fits back into a
        // byte.
        foreach (char bIn in bytesForEncrypting)
        {
            if (byKey.Length == i)
            {
                i = 0;
            }
            bytesForDecrypting[j++] = (byte)(bIn ^ byKey[i++]);
        }
        return bytesForDecrypting;
    }

    public static byte[] Decrypt(byte[] bytesForEncrypting)
    {
        return Encrypt(bytesForEncrypting);
    }

}
