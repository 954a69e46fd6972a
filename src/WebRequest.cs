/*
 * Holds one request's action, parameters and progress fields. GenerateRequest numbers each request
 * from a shared static counter, so the first gets seq 0 and the next 1, while directly constructed
 * requests keep -1.
 */
using System.Collections.Generic;
using UnityEngine;

public class WebRequest
{
    public string action;
    public Dictionary<string, string> param;
    public int seq = -1;
    public WWW www;
    public WebRequestFinishedDelegate finishedDelegate;
    public string code;
    public delegate void WebRequestFinishedDelegate (WebRequest req);
    static int g_seq = 0;
    public int retryCount;
    public string fileUrl;
    public static WebRequest GenerateRequest (string a, Dictionary<string, string> d)
    {
        return new WebRequest () {
            seq = g_seq++, action = a, param = d
        };
    }
}
