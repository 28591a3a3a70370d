// Stand-in for the Facebook Unity SDK 6 (FB, FBResult, FacebookDelegate): a sign-in service that is not reachable here.
// The player is never logged in; every request answers its callback at once with an FBResult whose Error says so.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET }
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Error;
    public string Text;

    public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
    const string NotLoggedIn = "not logged in";

    public static void Login(string scope = "", FacebookDelegate callback = null) { Answer("Login(" + scope + ")", callback); }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        // Ignores method and formData and makes no Graph API request, as the real FB.API would.
        Answer("API(" + query + ")", callback);
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Answer("AppRequest(" + message + ")", callback);
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
        string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
        Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        Answer("Feed(" + link + ")", callback);
    }

    static void Answer(string request, FacebookDelegate callback)
    {
        Debug.Log("[Facebook] " + request + ": " + NotLoggedIn);
        if (callback != null) callback(new FBResult(string.Empty, NotLoggedIn));
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // Only logs; valueToSum and parameters are dropped, whereas the SDK sends the event to
            // Facebook.
            Debug.Log("[Facebook] AppEvents.LogEvent(" + logEvent + ")");
        }
    }
}
