/*
 * Resolves server endpoints from a fixed table keyed by EDSDServer and fetches a login ID over
 * REST. DSDServiceProvider reads DevEnvironmentVariable.CONNECTION_SERVER on every access, so
 * changing that field redirects later requests. A server value that is not in the table throws
 * KeyNotFoundException. DevEnvironmentSetting builds the GetID URL from the current REST address
 * and CONNECTION_ID, runs the request as a coroutine and passes the response body to the login
 * delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class DSDServiceProvider
{
    class ServerAddress
    {
        public ServerAddress(string strServerIP, string strRestUrl)
        {
            SERVER_IP = strServerIP;
            REST_URL = strRestUrl;
        }

        public string SERVER_IP { get; set; }
        public string REST_URL { get; set; }
    }

    private static Dictionary<EDSDServer, ServerAddress> s_dicServerAddress = new Dictionary<EDSDServer, ServerAddress>
    {
        {EDSDServer.DEV_199, new ServerAddress("192.168.0.199","192.168.0.199:8788")},
        {EDSDServer.DEV_198, new ServerAddress("192.168.0.198","192.168.0.198:8788") },
        {EDSDServer.DEV_197, new ServerAddress("192.168.0.197","192.168.0.197:8788") },
        {EDSDServer.LIVE, new ServerAddress("game-server.example","game-server.example:8788") }
    };

    public static string SERVER_IP
    {
        get { return s_dicServerAddress[DevEnvironmentVariable.CONNECTION_SERVER].SERVER_IP; }
    }

    public static string REST_URL
    {
        get { return s_dicServerAddress[DevEnvironmentVariable.CONNECTION_SERVER].REST_URL; }
    }

    public static string LIVE_SERVER_IP
    {
        get { return s_dicServerAddress[EDSDServer.LIVE].SERVER_IP; }
    }
}

public static class DevEnvironmentSetting
{    
    public delegate void delegateLogin(string strID, string strChangedID);
    
    private const string REST_SCHEMA = "http://{0}/GetID?name={1}";

    public const string NONE = "NONE";

    public static string DEV_SERVER_IP
    {
        get { return DSDServiceProvider.SERVER_IP; }
    }

    public static string LIVE_SERVER_IP
    {
        get { return DSDServiceProvider.LIVE_SERVER_IP; }
    }
    

    public static string ID { get; set; }

    /// <summary>
    /// The coroutine runs on kMono, so it stops if that behaviour's GameObject is deactivated or
    /// destroyed.
    /// </summary>
    public static void ConnectionToRequestID(MonoBehaviour kMono, delegateLogin func)
    {
        kMono.StartCoroutine(Rest_GetID(func));
    }

    public static IEnumerator Rest_GetID(delegateLogin func)
    {
        var a_strRest = String.Format(REST_SCHEMA, DSDServiceProvider.REST_URL, DevEnvironmentVariable.CONNECTION_ID);
        var a_kWww = new WWW(a_strRest);
        yield return a_kWww;

        // On success the raw response body becomes ID and is passed as the first argument, with
        // NONE as the second. On failure the exception is thrown inside the coroutine, and func is
        // never called.
        if (a_kWww.error == null)
        {
            ID = a_kWww.data;
            func(ID, NONE);
        }
        else
        {
            var a_strError = String.Format("DevEnvironmentVariable REST Failed.. : {0}", a_strRest);
            throw new Exception(a_strError);
        }
    }
}
