// Stand-in for the Unity engine's social platform: a sign-in service, signed in at once, that keeps the achievements reported.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; }
	}

	public class LocalUser
	{
		public bool authenticated { get; private set; }
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class Achievement : IAchievement
		{
			public string id { get; set; }
		}

		static readonly List<string> reported = new List<string>();
		public static LocalUser localUser { get; } = new LocalUser();

		/// <summary>
		/// Progress is ignored here, so a report of any amount lists the achievement, whereas the
		/// real call records the amount given.
		/// </summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!reported.Contains(achievementID)) reported.Add(achievementID);
			callback(localUser.authenticated);
		}
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(reported.Select(id => (IAchievement)new Achievement { id = id }).ToArray());
		}
		public static void ShowAchievementsUI() { Debug.Log("achievements: " + string.Join(", ", reported)); }
	}
}
