/*
 * Delegate shapes for asynchronous requests: a JSON post by URL and bytes, and parameter-string
 * post and get.
 */
using UnityEngine;

public delegate void JsonPostAsync( string url, byte[] datas );
public delegate void PostAsync( string parameters );
public delegate void GetAsync( string parameters );
