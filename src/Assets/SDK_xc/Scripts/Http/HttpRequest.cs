/*
 * Sends one POST as soon as it is constructed, through a single HttpClient shared by all
 * instances, and lets the caller poll pIsDone. pResult reports OK only when the task finished
 * without fault or cancellation and the status is a success code. pResultText then reads the body
 * once and caches it.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// 一个POST请求, 在后台线程发出; 完成后pResultText为返回的文本
/// </summary>
public class HttpRequest
{
    private static HttpClient sClient = new HttpClient();

    private Task<HttpResponseMessage> mTask;
    private string mResultText;

    public HttpRequest(string url, string postData, Dictionary<string, string> headers, bool isJson)
    {
        HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, url);
        // isJson picks the JSON or the form media type; either way the body is encoded as UTF-8.
        message.Content = new StringContent(postData, Encoding.UTF8, isJson ? "application/json" : "application/x-www-form-urlencoded");
        if (headers != null)
        {
            foreach (KeyValuePair<string, string> header in headers)
            {
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }
        mTask = sClient.SendAsync(message);
    }

    public bool pIsDone
    {
        get { return mTask.IsCompleted; }
    }

    public EHttpResultType pResult
    {
        get
        {
            // Before completion the status is not RanToCompletion, so this returns Error. Result
            // is read only after that check, so it does not rethrow the task's exception.
            if (mTask.Status != TaskStatus.RanToCompletion || !mTask.Result.IsSuccessStatusCode)
            {
                return EHttpResultType.Error;
            }
            return EHttpResultType.OK;
        }
    }

    public string pResultText
    {
        get
        {
            // Returns null while pending or on Error. The blocking body read happens only on the
            // first call after an OK result.
            if (mResultText == null && pResult == EHttpResultType.OK)
            {
                mResultText = mTask.Result.Content.ReadAsStringAsync().Result;
            }
            return mResultText;
        }
    }
}
