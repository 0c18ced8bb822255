// Stands in for Unity's Social API (UnityEngine.Social, SocialPlatforms.ILocalUser): a local player signs in on a later frame.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class User : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get; set; }
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social.Authenticate");
				// Sign-in always succeeds here; in Unity the result depends on the platform.
				EngineHost.Later(() => { authenticated = true; userName = "LocalPlayer"; callback(true); });
			}
		}
		public static SocialPlatforms.ILocalUser localUser { get; private set; } = new User();
		static Social() { EngineHost.Resetting += () => localUser = new User(); }
		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
	}
}
