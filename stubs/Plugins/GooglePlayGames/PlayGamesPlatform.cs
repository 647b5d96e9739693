// Stand-in for the Google Play Games plug-in's GooglePlayGames.PlayGamesPlatform: the social
// platform that Activate puts behind UnityEngine.Social. With no Play Games service nobody is
// signed in: Authenticate answers false, the user name is empty and achievement reports fail.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static void Activate()
		{
			Social.Active = new PlayGamesPlatform();
		}

		public ILocalUser localUser { get { return this; } }
		public string userName { get { return string.Empty; } }

		public void Authenticate(Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void SignOut()
		{
		}
	}
}
