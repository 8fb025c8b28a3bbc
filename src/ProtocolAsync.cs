/*
 * Extension methods on SynchronizedRemoteAPI that turn each server call into an apitype query
 * string and hand it to the matching asynchronous sender. Each returns false only when the
 * receiver is null, and true once the request is started, which says nothing about the server's
 * answer. String replies arrive later through OnSynchronizedResponse when the API's Update drains
 * its queue; fileLoad instead routes its binary reply to the given callback. Arguments are
 * formatted into the text as they are, and the sender then appends the sequence and, for GetAsync
 * and PostAsync, encrypts the whole string.
 */
using System.Collections.Generic;


public static class ProtocolAsync
{
    // protocol query
    public static bool protocol(this SynchronizedRemoteAPI remoteAPI)
    {
        // An extension method can be called on a null reference, so this check returns false in
        // place of the NullReferenceException the call below would raise.
        if (remoteAPI == null)
        {
            return false;
        }
        // string.Format with no placeholders returns the text unchanged; it is sent as POST with
        // the sequence appended.
        remoteAPI.PostAsync(string.Format("apitype=protocol"));
        return true;
    }

    // server game open
    public static bool gameOpen(this SynchronizedRemoteAPI remoteAPI, string gameId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.PostAsync(string.Format("apitype=gameOpen&gameid={0}", gameId));
        return true;
    }

    // server game close
    public static bool gameClose(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        // Sent as POST; like the other calls, any reply is delivered only as a string through
        // OnSynchronizedResponse.
        remoteAPI.PostAsync(string.Format("apitype=gameClose&sessionid={0}", sessionId));
        return true;
    }

    // file list
    public static bool fileList(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        // Sent as GET, so the encrypted query travels in the URL as the encode parameter instead
        // of in a body.
        remoteAPI.GetAsync(string.Format("apitype=fileList&sessionid={0}", sessionId));
        return true;
    }

    // file delete
    public static bool fileDelete(this SynchronizedRemoteAPI remoteAPI, string sessionId, string filekey)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.PostAsync(string.Format("apitype=fileDelete&sessionid={0}&filekey={1}", sessionId, filekey));
        return true;
    }

    // file save
    public static bool fileSave(this SynchronizedRemoteAPI remoteAPI, string sessionId, string filekey, byte[] datas)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        // fileSave sends multipart form data, so its fields are built as key/value pairs instead
        // of a query string; DataPostAsync adds the sequence pair to this list itself, and none of
        // these fields are encrypted.
        List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
        parameters.Add(new KeyValuePair<string, string>("apitype", "fileSave"));
        parameters.Add(new KeyValuePair<string, string>("sessionid", sessionId));
        parameters.Add(new KeyValuePair<string, string>("filekey", filekey));
        // Sent as a plain form field next to the others; this method does not compare datas
        // against it.
        parameters.Add(new KeyValuePair<string, string>("MAX_FILE_SIZE", "41943204"));

        // The file part uses savefile as both its field name and its file name, and datas is sent
        // unchanged as application/octet-stream.
        remoteAPI.DataPostAsync(parameters, new KeyValuePair<string, string>("savefile", "savefile"), datas);
        return true;
    }

    // file load
    public static bool fileLoad(this SynchronizedRemoteAPI remoteAPI, string sessionId, string filekey, SynchronizedRemoteAPI.SynchronizedResponseData callback)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        // GetDataAsync sends this query unencrypted and queues the raw reply bytes; on the next
        // Update they are decrypted and passed to callback rather than to OnSynchronizedResponse.
        remoteAPI.GetDataAsync(string.Format("apitype=fileLoad&sessionid={0}&filekey={1}", sessionId, filekey), callback);
        return true;
    }

    // game token
    public static bool gameToken(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.PostAsync(string.Format("apitype=gameToken&sessionid={0}", sessionId));
        return true;
    }

    // game record
    public static bool gameRecord(this SynchronizedRemoteAPI remoteAPI, string gametoken, int kill, int maxcombo, int score)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        // The three counters are written as decimal integers, for example kill=5, maxcombo=12,
        // score=3400 gives &kill=5&maxcombo=12&score=3400 before the sequence is added.
        remoteAPI.PostAsync(string.Format("apitype=gameRecord&gametoken={0}&kill={1}&maxcombo={2}&score={3}", gametoken, kill, maxcombo, score));
        return true;
    }

    /// <summary>
    /// Like every getter below, this uses GET and only starts the request; the answer comes back as
    /// a string through OnSynchronizedResponse.
    /// </summary>
    public static bool getDiskCount(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getDiskCount&sessionid={0}", sessionId));
        return true;
    }

    /// <summary>
    /// The only getter that sends a game ID alongside the session ID.
    /// </summary>
    public static bool getPlayerScore(this SynchronizedRemoteAPI remoteAPI, string sessionId, string gameId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getPlayerScore&sessionid={0}&gameid={1}", sessionId, gameId));
        return true;
    }

    /// <summary>
    /// The three getMyRankOf methods differ only in the apitype they name; each sends just the
    /// session ID.
    /// </summary>
    public static bool getMyRankOfKill(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getMyRankOfKill&sessionid={0}", sessionId));
        return true;
    }

    public static bool getMyRankOfHighScore(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getMyRankOfHighScore&sessionid={0}", sessionId));
        return true;
    }

    public static bool getMyRankOfMaxCombo(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getMyRankOfMaxCombo&sessionid={0}", sessionId));
        return true;
    }

    /// <summary>
    /// min and num are passed through unchecked, so min=0 and num=10 becomes &amp;min=0&amp;num=10
    /// in the query before the sequence is appended.
    /// </summary>
    public static bool getRankRangeOfKill(this SynchronizedRemoteAPI remoteAPI, string sessionId, int min, int num)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getRankRangeOfKill&sessionid={0}&min={1}&num={2}", sessionId, min, num));
        return true;
    }

    public static bool getRankRangeOfHightScore(this SynchronizedRemoteAPI remoteAPI, string sessionId, int min, int num)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        // The apitype text is sent exactly as written here, so it must match the name the server
        // expects.
        remoteAPI.GetAsync(string.Format("apitype=getRankRangeOfHightScore&sessionid={0}&min={1}&num={2}", sessionId, min, num));
        return true;
    }

    public static bool getRankRangeOfMaxCombo(this SynchronizedRemoteAPI remoteAPI, string sessionId, int min, int num)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getRankRangeOfMaxCombo&sessionid={0}&min={1}&num={2}", sessionId, min, num));
        return true;
    }

    /// <summary>
    /// Takes only the session ID, like the getProperty methods that follow.
    /// </summary>
    public static bool getWorldKills(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getWorldKills&sessionid={0}", sessionId));
        return true;
    }

    /// <summary>
    /// Each getProperty method requests one category of the session's holdings over GET, and they
    /// differ only in apitype.
    /// </summary>
    public static bool getPropertyGold(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getPropertyGold&sessionid={0}", sessionId));
        return true;
    }

    public static bool getPropertyWeapon(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getPropertyWeapon&sessionid={0}", sessionId));
        return true;
    }

    public static bool getPropertyConsumable(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getPropertyConsumable&sessionid={0}", sessionId));
        return true;
    }

    public static bool getPropertySentrygun(this SynchronizedRemoteAPI remoteAPI, string sessionId)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.GetAsync(string.Format("apitype=getPropertySentrygun&sessionid={0}", sessionId));
        return true;
    }

    /// <summary>
    /// Purchases and upgrades go over POST, with the index sent as a decimal integer under a
    /// lowercase field name.
    /// </summary>
    public static bool buyWeapon(this SynchronizedRemoteAPI remoteAPI, string sessionId, int weaponIdx)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.PostAsync(string.Format("apitype=buyWeapon&sessionid={0}&weaponidx={1}", sessionId, weaponIdx));
        return true;
    }

    public static bool upgradeWeapon(this SynchronizedRemoteAPI remoteAPI, string sessionId, int weaponIdx)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.PostAsync(string.Format("apitype=upgradeWeapon&sessionid={0}&weaponidx={1}", sessionId, weaponIdx));
        return true;
    }

    public static bool buyConsumable(this SynchronizedRemoteAPI remoteAPI, string sessionId, int consumableIdx)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.PostAsync(string.Format("apitype=buyConsumable&sessionid={0}&consumableidx={1}", sessionId, consumableIdx));
        return true;
    }

    public static bool buySentrygun(this SynchronizedRemoteAPI remoteAPI, string sessionId, int sentrygunIdx)
    {
        if (remoteAPI == null)
        {
            return false;
        }
        remoteAPI.PostAsync(string.Format("apitype=buySentrygun&sessionid={0}&sentrygunidx={1}", sessionId, sentrygunIdx));
        return true;
    }
}
