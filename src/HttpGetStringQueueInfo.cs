/*
 * Pairs a pending web request with the callback that receives its text, starting with empty html.
 */
using System;
using System.Net;

internal struct HttpGetStringQueueInfo
{
    public WebRequest request;
    public Action<string> action;
    public string html;

    public HttpGetStringQueueInfo(WebRequest rs, Action<string> a)
    {
        action = a;
        request = rs;
        html = string.Empty;
    }
}
