// Stand-in for the Proyecto26 RestClient library (not served by any registry here): real HTTP, JSON bodies.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace Proyecto26 {
    public static class RestClient {
        static readonly HttpClient client = new HttpClient();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static void Put(string url, object body) {
            var fields = new Dictionary<string, object>();
            foreach (var f in body.GetType().GetFields())
                fields[f.Name] = f.GetValue(body);
            Send<object>("PUT", url, new StringContent(JsonSerializer.Serialize(fields), Encoding.UTF8, "application/json"));
        }

        public static Promise<T> Get<T>(string url) {
            return Send<T>("GET", url, null);
        }

        /// <summary>
        /// Unlike the library, which sends through UnityWebRequest in a coroutine and settles the
        /// promise later, this blocks until the reply comes, and a failure is only logged, so Then
        /// runs at once or never.
        /// </summary>
        static Promise<T> Send<T>(string method, string url, HttpContent body) {
            string reason;
            try {
                var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = body };
                using (HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult()) {
                    string text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                        return new Promise<T> { ok = true, result = body == null ? JsonSerializer.Deserialize<T>(text, options) : default(T) };
                    reason = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                reason = e.Message;
            }
            UnityEngine.Debug.LogError("RestClient: " + method + " " + url + " failed: " + reason);
            return new Promise<T>();
        }
    }

    public class Promise<T> {
        internal bool ok;
        internal T result;

        public void Then(Action<T> callback) {
            if (ok) callback(result);
        }
    }
}
