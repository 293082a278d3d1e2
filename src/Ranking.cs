/*
 * Wraps Unity's Social API, backed by Google Play Games, for two leaderboards and a fixed list of
 * achievements. The survival board uses endless_normal rounds and the zen board uses
 * endless_notime rounds. Authenticate activates the Play Games platform and signs in. After that,
 * Refresh and RefreshZen push achievement progress and any round count above the last one that was
 * submitted successfully. Those last submitted values are stored through SaveCentral under
 * "sub_survival" and "sub_zen". Score and achievement reports do nothing unless Options.gCenter is
 * on. The Open methods sign in first when needed, then show the platform UI.
 */
using GooglePlayGames;
using UnityEngine;

public static class Ranking
{
	public static bool ready
	{
		get
		{
			// An id of five characters or fewer counts as not ready; for example "12345" gives
			// false, and null or empty gives false.
			return Social.localUser != null && !string.IsNullOrEmpty(Social.localUser.id) && Social.localUser.id.Length>5;
		}
	}
	public static string id
	{
		get
		{
			// Null when there is no local user; it may also be empty before sign-in.
			return Social.localUser != null ? Social.localUser.id : null;
		}
	}

	private const string leaderboardID = "YOUR_LEADERBOARD_ID_SURVIVAL";
	private const string leaderboardIDzen = "YOUR_LEADERBOARD_ID_ZEN";

	/// <summary>
	/// Slots 2z and 2z+1 hold completion and gold completion for zone z. Slots 10 to 12 hold
	/// survival round targets of 10, 20 and 40, and slot 13 holds the first battle played.
	/// </summary>
	private static readonly string[] achievementIDs =
	{
		"YOUR_ACHIEVEMENT_ID_01",
		"YOUR_ACHIEVEMENT_ID_02",
		"YOUR_ACHIEVEMENT_ID_03",
		"YOUR_ACHIEVEMENT_ID_04",
		"YOUR_ACHIEVEMENT_ID_05",
		"YOUR_ACHIEVEMENT_ID_06",
		"YOUR_ACHIEVEMENT_ID_07",
		"YOUR_ACHIEVEMENT_ID_08",
		"YOUR_ACHIEVEMENT_ID_09",
		"YOUR_ACHIEVEMENT_ID_10",
		"YOUR_ACHIEVEMENT_ID_11",
		"YOUR_ACHIEVEMENT_ID_12",
		"YOUR_ACHIEVEMENT_ID_13",
		"YOUR_ACHIEVEMENT_ID_14"
	};

	public static void Authenticate()
	{
		// On success it calls Octahedron.Connected and then pushes both leaderboards; failure is
		// only logged.
		Authenticate((success) => {
			if (success)
			{
				// Authenticated
				Octahedron.Connected();

				// Score
				Refresh();
				RefreshZen();
			}
			else
			{
				Debug.LogError("Error: Authentication Failed");
			}
		});
	}

	public static void Authenticate(System.Action<bool> _callback)
	{
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
		// The platform instance must be initialized before Activate makes Play Games the Social
		// backend.
		PlayGamesPlatform.InitializeInstance(config);

		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();

		Social.localUser.Authenticate(_callback);
	}

	public static void Refresh()
	{
		// Needs both the option and a signed-in user; CheckScore and SubmitAchievements rely on
		// this sign-in check.
		if (Options.gCenter.content && Social.localUser.authenticated)
		{
			SubmitAchievements();
			CheckScore();
		}
	}

	public static void RefreshZen()
	{
		if (Options.gCenter.content && Social.localUser.authenticated)
		{
			CheckScoreZen();
		}
	}

	public static void ReportScore(int _points)
	{
		if (!Options.gCenter.content)
		{
			return;
		}
		// Scores below 2 are never sent.
		if (_points<2)
		{
			return;
		}
		if (!Social.localUser.authenticated)
		{
			return;
		}
		Social.ReportScore(_points, leaderboardID, (bool success) => {
			if (success)
			{
				// The stored value changes only on success, so a failed report leaves it lower and
				// a later CheckScore sends the score again.
				SaveCentral.SetInt("sub_survival", _points);
			}
		});
	}

	public static void ReportScoreZen(int _pointsZen)
	{
		if (!Options.gCenter.content)
		{
			return;
		}
		if (_pointsZen < 2)
		{
			return;
		}
		if (!Social.localUser.authenticated)
		{
			return;
		}
		Social.ReportScore(_pointsZen, leaderboardIDzen, (bool success) => {
			if (success)
			{
				SaveCentral.SetInt("sub_zen", _pointsZen);
			}
		});
	}

	public static void CheckScore()
	{
		if (!Options.gCenter.content)
		{
			return;
		}
		// For example, 12 rounds against a stored 9 reports 12; 9 against 9 sends nothing.
		if (Profile.currentProfile.endless_normal.rounds > SaveCentral.GetInt("sub_survival"))
		{
			Social.ReportScore(Profile.currentProfile.endless_normal.rounds, leaderboardID, (bool success) => {
				if (success)
				{
					// Reads rounds again when the callback runs, so it stores the value current at
					// that moment.
					SaveCentral.SetInt("sub_survival", Profile.currentProfile.endless_normal.rounds);
				}
			});
		}
	}

	public static void CheckScoreZen()
	{
		if (!Options.gCenter.content)
		{
			return;
		}
		if (Profile.currentProfile.endless_notime.rounds > SaveCentral.GetInt("sub_zen"))
		{
			Social.ReportScore(Profile.currentProfile.endless_notime.rounds, leaderboardIDzen, (bool success) => {
				if (success)
				{
					SaveCentral.SetInt("sub_zen", Profile.currentProfile.endless_notime.rounds);
				}
			});
		}
	}

	/// <summary>
	/// Social.ShowLeaderboardUI opens the general board list. The Zen and Survival variants open
	/// one board with the all-time span.
	/// </summary>
	public static void OpenRanking()
	{
		if (!Social.localUser.authenticated)
		{
			Authenticate((success) => {
				if (success)
				{
					Refresh();
					Social.ShowLeaderboardUI();
				}
				else
				{
					Debug.LogError("Error: Authentication Failed");
				}
			});
		}
		else
		{
			Refresh();
			Social.ShowLeaderboardUI();
		}
	}

	public static void OpenRankingZen()
	{
		if (!Social.localUser.authenticated)
		{
			Authenticate((success) => {
				if (success)
				{
					RefreshZen();
					PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardIDzen, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, null);
				}
				else
				{
					Debug.LogError("Error: Authentication Failed");
				}
			});
		}
		else
		{
			RefreshZen();
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardIDzen, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, null);
		}
	}

	public static void OpenRankingSurvival()
	{
		if (!Social.localUser.authenticated)
		{
			Authenticate((success) => {
				if (success)
				{
					Refresh();
					PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, null);
				}
				else
				{
					Debug.Log("Error: Authentication failed");
				}
			});
		}
		else
		{
			Refresh();
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, null);
		}
	}

	public static void OpenAchievements()
	{
		if (!Social.localUser.authenticated)
		{
			Authenticate((success) => {
				if (success)
				{
					Refresh();
					Social.ShowAchievementsUI();
				}
				else
				{
					Debug.LogError("Error: Authentication Failed");
				}
			});
		}
		else
		{
			Refresh();
			Social.ShowAchievementsUI();
		}
	}

	public static void SubmitAchievements()
	{
		if (!Options.gCenter.content)
		{
			return;
		}
		for (int zone = 0; zone < Zone.maxZones; ++zone)
		{
			// The empty callbacks discard results; progress is sent again on every Refresh, so a
			// failed report is retried then.
			Social.ReportProgress(achievementIDs[(zone*2)], Zone.ZoneCompletion(zone) * 100f, (bool success) => {  });
			Social.ReportProgress(achievementIDs[(zone*2)+1], Zone.ZoneGoldCompletion(zone) * 100f, (bool success) => {  });
		}
		// Clamp01 caps progress at 100. For 15 rounds, 15/10 clamps to 1 and gives 100; 15/20
		// gives 75; 15/40 gives 37.5.
		Social.ReportProgress(achievementIDs[10], Mathf.Clamp01((float)(Profile.currentProfile.endless_normal.rounds) / 10) * 100f, (bool success) => {  });
		Social.ReportProgress(achievementIDs[11], Mathf.Clamp01((float)(Profile.currentProfile.endless_normal.rounds) / 20) * 100f, (bool success) => {  });
		Social.ReportProgress(achievementIDs[12], Mathf.Clamp01((float)(Profile.currentProfile.endless_normal.rounds) / 40) * 100f, (bool success) => {  });
		// Dividing by 1 gives 100 after any battle played and 0 before one.
		Social.ReportProgress(achievementIDs[13], Mathf.Clamp01((float)(Profile.currentProfile.battle.timesPlayed) / 1) * 100f, (bool success) => {  });
	}
}
