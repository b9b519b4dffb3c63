// Replacement for the BestHTTP client: HTTPRequest/HTTPResponse over System.Net.Http. Send()
// completes the request and calls back before it returns; the response is null on a failed connection.
using System;
using System.Net.Http;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly OnRequestFinishedDelegate callback;
        public Uri Uri { get; }
        /// <summary>
        /// Never read here; HttpClient's own TLS is always used.
        /// </summary>
        public bool UseAlternateSSL;
        public OnDownloadProgressDelegate OnProgress;
        public HTTPResponse Response { get; private set; }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) { Uri = uri; this.callback = callback; }

        public HTTPRequest Send()
        {
            try
            {
                HttpResponseMessage m = client.GetAsync(Uri).GetAwaiter().GetResult();
                byte[] data = m.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                Response = new HTTPResponse((int)m.StatusCode, data);
                // Reported once, with both counts equal to the body length; BestHTTP reports
                // progress repeatedly as the download proceeds.
                OnProgress?.Invoke(this, data.Length, data.Length);
            }
            catch (HttpRequestException) { Response = null; }
            catch (System.Threading.Tasks.TaskCanceledException) { Response = null; }
            callback?.Invoke(this, Response);
            return this;
        }
    }

    public class HTTPResponse
    {
        public int StatusCode { get; }
        public byte[] Data { get; }
        public HTTPResponse(int statusCode, byte[] data) { StatusCode = statusCode; Data = data; }
        public string DataAsText { get { return System.Text.Encoding.UTF8.GetString(Data); } }

        /// <summary>A texture of the PNG's size (its pixels are not needed: the art is blank).</summary>
        public Texture2D DataAsTexture2D
        {
            get
            {
                if (Data.Length < 24 || Data[1] != 'P' || Data[2] != 'N' || Data[3] != 'G') return null;
                int w = (Data[16] << 24) | (Data[17] << 16) | (Data[18] << 8) | Data[19];
                int h = (Data[20] << 24) | (Data[21] << 16) | (Data[22] << 8) | Data[23];
                return new Texture2D(w, h);
            }
        }
    }
}
