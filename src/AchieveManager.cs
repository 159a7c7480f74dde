/*
 * Keeps a local table of Steam achievements in step with Steam's user stats. Init requests the
 * current stats and registers OnUserStatsReceived, which copies each achievement's unlocked flag
 * into the table. SetStat writes a stat only for entries not yet flagged. InitAPI is a separate
 * startup step that quits when Steam asks for a relaunch or its native library is missing, and
 * otherwise starts the Steam API.
 */
using UnityEngine;
using System;
using Steamworks;

public static class AchieveManager
{
	/// <summary>
	/// Enum values index SteamAchievementArray directly, so this order must match that array's
	/// order.
	/// </summary>
	public enum AchievementType
	{
		NormalClear,
		NormalNoContinueClear,
		NormalNoMissClear,
		HardClear,
		HardNoContinueClear,
		HardNoMissClear,
		ChallengeClear,
		Combo100,
		Combo200,
	}

	private class SteamAchievement
	{
		public string apiName;
		public string dataName;
		public bool bAchieved;
		
		public SteamAchievement(string data, string api)
		{
			dataName = data;
			apiName = api;
			bAchieved = false;
		}
	};

	/// <summary>
	/// Each entry pairs the stat name written by SetStat with the achievement name read back in
	/// OnUserStatsReceived.
	/// </summary>
	private static SteamAchievement[] SteamAchievementArray =
	{
		new SteamAchievement( "normalClear", "ACH_NORMAL_CLEAR" ),
		new SteamAchievement( "normalNoContinueClear", "ACH_NORMAL_NOCONTINUE_CLEAR" ),
		new SteamAchievement( "normalNoMissClear", "ACH_NORMAL_NOMISS_CLEAR" ),
		new SteamAchievement( "hardClear", "ACH_HARD_CLEAR" ),
		new SteamAchievement( "hardNoContinueClear", "ACH_HARD_NOCONTINUE_CLEAR" ),
		new SteamAchievement( "hardNoMissClear", "ACH_HARD_NOMISS_CLEAR" ),
		new SteamAchievement( "challengeClear", "ACH_CHALLENGE_CLEAR" ),
		new SteamAchievement( "combo100", "ACH_COMBO_100" ),
		new SteamAchievement( "combo200", "ACH_COMBO_200" ),
	};
	
	private static CGameID GameID;
	/// <summary>
	/// Held in a static field so the callback registration stays referenced after Init returns.
	/// </summary>
	private static Callback<UserStatsReceived_t> m_UserStatsReceived;
	
	public static void Init()
	{
		if ( SteamManager.Initialized == false ) return;
		
		// Cache the GameID for use in the Callbacks
		GameID = new CGameID(SteamUtils.GetAppID());
		
		SteamUserStats.RequestCurrentStats();
		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create( OnUserStatsReceived );
	}
	
	public static void SetStat( AchievementType type, int value )
	{
		int i = (int)type;
		
		// The local flag makes this one-shot per type: the first call sends and stores the value,
		// and later calls do nothing, as do calls after Steam reported the achievement as
		// unlocked.
		if( SteamAchievementArray[i].bAchieved == false )
		{
			SteamUserStats.SetStat( SteamAchievementArray[i].dataName, value );
			SteamUserStats.StoreStats();
			
			SteamAchievementArray[i].bAchieved = true;
		}
	}

	public static void InitAPI()
	{
		// A DllNotFoundException here means the Steam native library could not be loaded, so the
		// app quits instead of continuing without Steam.
		try
		{
			//アプリケーションの再起動判別
			if( SteamAPI.RestartAppIfNecessary( (AppId_t)0u ) )
			{
				Application.Quit();
				return;
			}
		}
		catch( System.DllNotFoundException )
		{
			Application.Quit();
			return;
		}
		
		SteamAPI.Init();
	}
	
	private static void OnUserStatsReceived( UserStatsReceived_t pCallback )
	{
		if ( SteamManager.Initialized == false )
			return;
		
		// we may get callbacks for other games' stats arriving, ignore them
		if ( (ulong)GameID == pCallback.m_nGameID )
		{
			if ( EResult.k_EResultOK == pCallback.m_eResult )
			{
				Debug.Log("Received stats and achievements from Steam\n");
				
				foreach( SteamAchievement ach in SteamAchievementArray )
				{
					SteamUserStats.GetAchievement( ach.apiName, out ach.bAchieved );
				}
			}
			else 
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult );
			}
		}
	}
}
