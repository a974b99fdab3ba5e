/*
 * Gives each POST request an increasing id, stores it in a map and starts a coroutine that polls
 * it once a frame until it is done. The callback runs only if the id is still in the map, so
 * calling RemoveRequest first silences it. The entry is dropped afterwards either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Http请求管理: 请求完成后在主线程回调; RemoveRequest后不再回调
/// </summary>
public class HttpRequestManager : MonoSingleton<HttpRequestManager>
{
    private uint mNextId = 0;
    private Dictionary<uint, HttpRequest> mRequests = new Dictionary<uint, HttpRequest>();

    public uint CreatePostRequest(string url, string postData, Dictionary<string, string> headers, Action<EHttpResultType, HttpRequest> callback, bool isJson)
    {
        // Pre-increment makes the first id 1.
        uint id = ++mNextId;
        HttpRequest request = new HttpRequest(url, postData, headers, isJson);
        mRequests[id] = request;
        StartCoroutine(WaitRequest(id, request, callback));
        return id;
    }

    public void RemoveRequest(uint id)
    {
        mRequests.Remove(id);
    }

    IEnumerator WaitRequest(uint id, HttpRequest request, Action<EHttpResultType, HttpRequest> callback)
    {
        while (!request.pIsDone)
        {
            yield return null;
        }
        if (mRequests.ContainsKey(id) && callback != null)
        {
            callback(request.pResult, request);
        }
        mRequests.Remove(id);
    }
}
