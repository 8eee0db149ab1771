// Stand-in for the sign-in SDK (Facebook.Unity): FB.Init, IsInitialized, IsLoggedIn, LogInWithReadPermissions, API, LogOut.
// Logs in the user of FacebookProfile.json (copied to the output folder Facebook/) and answers the
// graph requests "me?fields=..." and "me/picture..." from it. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        /// <summary>
        /// This stub has only GET; the SDK's HttpMethod also has POST and DELETE.
        /// </summary>
        GET
    }

    public static class FB
    {
        static readonly string ProfilePath = Path.Combine(AppContext.BaseDirectory, "Facebook", "FacebookProfile.json");

        static JsonObject profile;

        public static bool IsLoggedIn { get; private set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Sets IsInitialized and calls onInitComplete at once, whereas the SDK finishes
        /// initializing asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Debug.Log("FB.Init");
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Shows no login dialog: it reads FacebookProfile.json and logs in as that user at once,
        /// unlike the SDK, which asks the player and can be cancelled.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithReadPermissions(" + string.Join(",", permissions) + ")");
            Result result = new Result();
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                IsLoggedIn = false;
                result.Error = "Network not reachable";
            }
            else
            {
                profile = JsonNode.Parse(File.ReadAllText(ProfilePath), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
                IsLoggedIn = true;
                JsonObject answer = new JsonObject
                {
                    ["user_id"] = (string)profile["id"],
                    ["granted_permissions"] = string.Join(",", permissions)
                };
                result.RawResult = answer.ToJsonString();
                result.ResultDictionary = ToDictionary(answer);
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Answers only "me" and "me/picture" from the local profile and picture file, without
        /// network requests; the SDK sends the query to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Debug.Log("FB.API(" + query + ")");
            Result result = new Result();
            int question = query.IndexOf('?');
            string path = (question < 0 ? query : query.Substring(0, question)).Trim('/');
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                result.Error = "Network not reachable";
            }
            else if (!IsLoggedIn)
            {
                result.Error = "Not logged in";
            }
            else if (path == "me")
            {
                JsonObject answer = new JsonObject();
                foreach (string field in Fields(question < 0 ? string.Empty : query.Substring(question + 1)))
                {
                    if (field == "picture")
                    {
                        answer["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = new Uri(PicturePath()).AbsoluteUri } };
                    }
                    else if (profile[field] != null)
                    {
                        answer[field] = (string)profile[field];
                    }
                }
                result.RawResult = answer.ToJsonString();
                result.ResultDictionary = ToDictionary(answer);
            }
            else if (path == "me/picture")
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(PicturePath()));
                result.Texture = texture;
                result.RawResult = string.Empty;
                result.ResultDictionary = new Dictionary<string, object>();
            }
            else
            {
                result.Error = "Unknown path " + path;
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            Debug.Log("FB.LogOut");
            IsLoggedIn = false;
        }

        static string PicturePath()
        {
            return Path.Combine(Path.GetDirectoryName(ProfilePath), (string)profile["picture"]);
        }

        // "fields=id,name,picture.width(512).height(512)" gives id, name, picture.
        static IEnumerable<string> Fields(string parameters)
        {
            foreach (string parameter in parameters.Split('&'))
            {
                if (parameter.StartsWith("fields="))
                {
                    foreach (string field in parameter.Substring("fields=".Length).Split(','))
                    {
                        int dot = field.IndexOf('.');
                        yield return dot < 0 ? field : field.Substring(0, dot);
                    }
                }
            }
        }

        static Dictionary<string, object> ToDictionary(JsonObject json)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            foreach (KeyValuePair<string, JsonNode> pair in json)
            {
                dictionary[pair.Key] = pair.Value is JsonObject inner ? ToDictionary(inner) : (object)(string)pair.Value;
            }
            return dictionary;
        }
    }
}
