// Stand-in for the Prime31 Facebook plugin (FacebookAndroid, FacebookManager, Facebook, Prime31.P31Error,
// Prime31.HTTPVerb): signs in the account named by the FB_USER setting on a later frame (as the Facebook
// app answers), asks the Graph API of the stand-in server (through http_proxy), and completes dialogs at
// once, printing what it does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Prime31
{
    public class P31Error
    {
        public string message;
        public P31Error(string message) { this.message = message; }
    }

    public enum HTTPVerb { GET, POST }
}

// the object that receives the Facebook app's answers
public class FacebookManager : MonoBehaviour
{
    public static Action sessionOpenedEvent;
    public static Action<Prime31.P31Error> loginFailedEvent;
    public static Action<object> graphRequestCompletedEvent;
    public static Action<Prime31.P31Error> graphRequestFailedEvent;
    public static Action<string> dialogCompletedWithUrlEvent;
}

public class FacebookAndroid
{
    static string user;
    static long lastRequestId;
    static FacebookManager manager;

    public static void init(bool printDebug)
    {
        Console.WriteLine("facebook: init");
    }

    public static void loginWithReadPermissions(string[] permissions)
    {
        if (manager == null) manager = new GameObject("FacebookManager").AddComponent<FacebookManager>();
        manager.StartCoroutine(Login(permissions));
    }

    // the outcome comes on the next frame
    static IEnumerator Login(string[] permissions)
    {
        yield return null;
        string fbUser = Environment.GetEnvironmentVariable("FB_USER");
        if (string.IsNullOrEmpty(fbUser))
        {
            Console.WriteLine("facebook: login failed (no FB_USER account)");
            if (FacebookManager.loginFailedEvent != null) FacebookManager.loginFailedEvent(new Prime31.P31Error("no Facebook account: FB_USER is not set"));
            yield break;
        }
        user = fbUser;
        Console.WriteLine("facebook: signed in as " + user + " (" + string.Join(", ", permissions) + ")");
        if (FacebookManager.sessionOpenedEvent != null) FacebookManager.sessionOpenedEvent();
    }

    public static bool isSessionValid()
    {
        return user != null;
    }

    public static string getAccessToken()
    {
        return user == null ? null : "token-" + user;
    }

    // "apprequests" completes at once with fbconnect://success?request=ID[&to%5B0%5D=FRIEND]; "feed" prints the post
    public static void showDialog(string dialogType, Dictionary<string, string> options)
    {
        Console.WriteLine("facebook: dialog " + dialogType + " " + string.Join(", ", options));
        if (dialogType != "apprequests") return;
        // time-based so that ids stay fresh from one run to the next
        long id = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), lastRequestId + 1);
        lastRequestId = id;
        string url = "fbconnect://success?request=" + id;
        if (options.ContainsKey("to")) url += "&to%5B0%5D=" + Uri.EscapeDataString(options["to"]);
        if (FacebookManager.dialogCompletedWithUrlEvent != null) FacebookManager.dialogCompletedWithUrlEvent(url);
    }
}

public class Facebook
{
    public static Facebook instance = new Facebook();
    static HttpClient http = new HttpClient();

    // synchronous: the completion runs before graphRequest returns
    public void graphRequest(string path, Prime31.HTTPVerb verb, Action<string, object> completion)
    {
        string url = "http://graph.facebook.com/" + path + "?access_token=" + FacebookAndroid.getAccessToken();
        Console.WriteLine("facebook: graph " + verb + " " + path);
        string error = null;
        object result = null;
        try
        {
            HttpResponseMessage response = http.Send(new HttpRequestMessage(new HttpMethod(verb.ToString()), url));
            string body = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode) result = MiniJSON.JsonDecode(body);
            else error = (int)response.StatusCode + " " + body;
        }
        catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
        {
            error = e.Message;
        }
        completion(error, result);
    }
}
