/*
 * Runs HTTP requests through Unity's WWW class on a component created on first use, and returns
 * results through callbacks. Each public request method builds an HttpRequest and records it in a
 * shared dictionary under its generated id. It then starts the DoRequest coroutine, which waits
 * for the transfer and drops the entry. The coroutine then reads the text or image, disposes the
 * WWW and calls whichever callbacks were set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System;
using UnityEngine;
using Assets.Scripts.Util;

public class Http : MonoBehaviour
{
    static Http _current;

    private static Dictionary<string, HttpRequest> _requests;

    public static bool IsAbsoluteUri(string url)
    {
        return url != null && Regex.IsMatch(url.ToLower(), "^https?://");
    }

    public static string CreateUrl(string url, Dictionary<string, string> queryParameters = null)
    {
        var urlBuilder = new UriBuilder(url);

        if (queryParameters != null && queryParameters.Count > 0)
            urlBuilder.Query = String.Join("&", queryParameters.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)).ToArray());

        return urlBuilder.Uri.AbsoluteUri;
    }

    static void Initialize()
    {
        // Later calls return here, so the host and the dictionary are created only once.
        // Camera.main must exist on the first call.
        if (_current != null) return;

        _current = Camera.main.gameObject.AddGo("Http").AddComponent<Http>();

        _requests = new Dictionary<string, HttpRequest>();
    }

    /// <summary>
    /// It takes no callback, so the response is fetched and then discarded.
    /// </summary>
    public static void GuestLogin(string url, byte[] postData = null, Dictionary<string, string> header = null)
    {
        Initialize();

        HttpRequest request = new HttpRequest
        {
            Url = url,
            PostData = postData,
            Header = header,
        };

        lock (_requests)
        {
            _requests[request.Id] = request;
        }
        _current.StartCoroutine("DoRequest", request);
    }

    public static void DownloadStringAsync(string url, DownloadStringCompleted completed, byte[] postData = null, Dictionary<string, string> header = null)
    {
        Initialize();

        HttpRequest request = new HttpRequest
        {
            Url = url,
            PostData = postData,
            Header = header,
            StringCompleted = completed,
        };

        lock (_requests)
        {
            _requests[request.Id] = request;
        }
        _current.StartCoroutine("DoRequest", request);
    }

    public static void DownloadImageAsync(string url, DownloadImageCompleted completed, byte[] postData = null, Dictionary<string, string> header = null)
    {
        Initialize();

        HttpRequest request = new HttpRequest
        {
            Url = url,
            PostData = postData,
            Header = header,
            ImageCompleted = completed,
        };

        lock (_requests)
        {
            _requests[request.Id] = request;
        }
        _current.StartCoroutine("DoRequest", request);
    }

    public static void RemoveRequest(string id)
    {
        lock (_requests)
        {
            if (!_requests.ContainsKey(id))
                return;

            _requests.Remove(id);
        }
    }

    IEnumerator DoRequest(HttpRequest request)
    {
        // A non-null postData makes WWW send a POST, and null sends a GET.
        request.Www = new WWW(request.Url, request.PostData, request.Header);

        yield return request.Www;

        // The entry is removed whether the transfer succeeded or failed, and this happens before
        // any callback runs.
        RemoveRequest(request.Id);

        Exception error = null;

        string content = null;
        Texture2D image = null;

        // A null or empty error string means success, and only then is the body read.
        if (string.IsNullOrEmpty(request.Www.error))
        {
            if (request.StringCompleted != null)
            {
                content = request.Www.text;
            }

            if (request.ImageCompleted != null)
            {
                image = new Texture2D(1, 1); // size will change when call LoadImageIntoTexture()
                request.Www.LoadImageIntoTexture(image);
            }
        }
        else
        {
            // On failure, content and image stay null, and the callbacks receive this exception.
            error = new Exception(request.Www.error);
        }

        // The WWW is disposed before the callbacks run, so callers get only the extracted string
        // or texture.
        request.Www.Dispose();

        if (request.StringCompleted != null)
        {
            request.StringCompleted(error, content);
        }

        if (request.ImageCompleted != null)
        {
            request.ImageCompleted(error, image);
        }
    }
}

class HttpRequest
{
    public const int DefaultTimeout = 30000;

    public string Id;
    public string Url;
    public byte[] PostData;
    public Dictionary<string, string> Header;
    public DownloadStringCompleted StringCompleted;
    public DownloadImageCompleted ImageCompleted;
    public int Timeout;
    public WWW Www;

    public HttpRequest()
    {
        // A new GUID for each instance gives each request its own dictionary key.
        Id = Guid.NewGuid().ToString();
        Timeout = DefaultTimeout;
    }
}
