// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB, AccessToken): no network is used; answers come from what was submitted to it and the friends a test added; each call that sends something out is logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		static string userId, userName;
		static readonly HashSet<string> granted = new HashSet<string>();
		static readonly Dictionary<string, KeyValuePair<string, int>> scores = new Dictionary<string, KeyValuePair<string, int>>();
		static readonly Dictionary<string, string> friends = new Dictionary<string, string>();
		static string[] invitees = new string[0];
		static int requests;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>
		/// Test hook: puts a user (with no friends yet) on the device and signs them in with the given permissions; a null id signs out.
		/// </summary>
		public static void SignInForTest(string id, string name, params string[] permissions)
		{
			userId = id;
			userName = name;
			friends.Clear();
			granted.Clear();
			granted.UnionWith(permissions);
			AccessToken.CurrentAccessToken = id == null ? null : new AccessToken(id);
		}

		/// <summary>
		/// Test hook: a friend of the signed-in user who plays the game, with their score.
		/// </summary>
		public static void AddFriendForTest(string id, string name, int score)
		{
			friends[id] = name;
			scores[id] = new KeyValuePair<string, int>(name, score);
		}

		/// <summary>
		/// The picture addresses of the users it knows: with redirect=false the picture's description (its url the
		/// picture itself), else a blank picture; null for any other address.
		/// </summary>
		internal static byte[] Picture(Uri url)
		{
			string[] path = url.AbsolutePath.Trim('/').Split('/');
			if (url.Host != "graph.facebook.com" || path.Length != 2 || path[1] != "picture" || path[0] != userId && !friends.ContainsKey(path[0]))
				return null;
			if (!url.Query.Contains("redirect=false"))
				return new byte[0];
			return JsonSerializer.SerializeToUtf8Bytes(new { data = new { url = "https://graph.facebook.com/" + path[0] + "/picture", width = 128, height = 128, is_silhouette = true } });
		}

		/// <summary>
		/// Test hook: the friends the user picks in the next request dialogs.
		/// </summary>
		public static void SetInviteesForTest(params string[] ids)
		{
			invitees = ids;
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			// Init completes at once and calls onInitComplete before returning, while the real SDK
			// reports completion asynchronously; onHideUnity and authResponse are ignored here.
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>
		/// Does nothing here, while the real SDK logs an app activation event for the app.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			// Publish permissions are granted exactly like read permissions, and no login dialog
			// is shown, unlike the real SDK, which asks the user through a dialog.
			LogIn(permissions, callback);
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (userId == null)
			{
				Answer(callback, new { cancelled = true });
				return;
			}
			granted.UnionWith(permissions ?? new string[0]);
			AccessToken.CurrentAccessToken = new AccessToken(userId);
			Answer(callback, new { user_id = userId, permissions = granted });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			string path = query.Split('?')[0].TrimEnd('/');
			if (!IsLoggedIn)
			{
				Fail(callback, "An active access token must be used to query information about the current user.");
				return;
			}
			if (method == HttpMethod.POST && path == "/me/scores" && formData != null && formData.ContainsKey("score"))
			{
				scores[userId] = new KeyValuePair<string, int>(userName, int.Parse(formData["score"]));
				Debug.Log("Facebook: score " + formData["score"] + " posted for " + userName);
				Answer(callback, new { success = true });
			}
			else if (method != HttpMethod.GET)
				Fail(callback, "Unsupported request: " + method + " " + path);
			else if (path == "/me/permissions")
				Answer(callback, new { data = granted.Select(p => new { permission = p, status = "granted" }) });
			else if (path == "/me")
				Answer(callback, new { id = userId, name = userName, first_name = userName.Split(' ')[0], friends = new { data = friends.Select(f => new { first_name = f.Value.Split(' ')[0], id = f.Key }) } });
			else if (path.EndsWith("/scores"))
				Answer(callback, new { data = scores.Where(s => s.Key == userId || path != "/me/scores" && friends.ContainsKey(s.Key)).OrderByDescending(s => s.Value.Value)
					.Select(s => new { score = s.Value.Value, user = new { id = s.Key, name = s.Value.Key } }) });
			else
				Fail(callback, "Unsupported request (no network): " + path);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Debug.Log("Facebook: app request \"" + message + "\"" + (IsLoggedIn && invitees.Length > 0 ? " sent to " + string.Join(", ", invitees) : " cancelled"));
			if (IsLoggedIn && invitees.Length > 0)
				Answer(callback, new { request = (++requests).ToString(), to = invitees });
			else
				Answer(callback, new { cancelled = true, to = new string[0] });
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook: share of " + contentURL + " (" + photoURL + ") " + (IsLoggedIn ? "posted" : "cancelled"));
			if (IsLoggedIn)
				Answer(callback, new { id = userId + "_" + (++requests) });
			else
				Answer(callback, new { cancelled = true });
		}

		static void Fail<T>(FacebookDelegate<T> callback, string error) where T : IResult
		{
			Answer(callback, new { error = new { message = error } }, error);
		}

		static void Answer<T>(FacebookDelegate<T> callback, object raw, string error = null) where T : IResult
		{
			if (callback != null)
				callback((T)(IResult)new Result(new ResultContainer(JsonSerializer.Serialize(raw)), error));
		}
	}

	public class AccessToken
	{
		internal AccessToken(string userId)
		{
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }
	}
}
