// Stand-in for the Facebook SDK: sign-in and feed posts as a local service, no network: it records the posts and answers at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
	/// <summary>A post asked of Feed, as given.</summary>
	public class Post
	{
		public string toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference;
		public Dictionary<string, string[]> properties;
	}

	/// <summary>Every post asked of Feed, oldest first.</summary>
	public static readonly List<Post> Posts = new List<Post>();

	static bool _logged_in;

	public static bool IsLoggedIn { get { return _logged_in; } }

	/// <summary>Nothing to set up here: init completes at once. The game is never hidden, so onHideUnity is not called.</summary>
	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		onInitComplete();
	}

	/// <summary>Logs the player in with the permissions asked (scope, comma separated) and answers with them.</summary>
	public static void Login(string scope, Action<FBResult> callback)
	{
		_logged_in = true;
		Debug.Log("Facebook login: " + scope);
		callback(new FBResult(scope));
	}

	/// <summary>Records the post and answers with its number.</summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Action<FBResult> callback)
	{
		Posts.Add(new Post { toId = toId, link = link, linkName = linkName, linkCaption = linkCaption, linkDescription = linkDescription, picture = picture, mediaSource = mediaSource, actionName = actionName, actionLink = actionLink, reference = reference, properties = properties });
		Debug.Log("Facebook post: " + linkCaption + " - " + linkDescription + " (" + link + ", " + picture + ")");
		callback(new FBResult("post " + Posts.Count));
	}
}
