// Stand-in for Steamworks.NET with no Steam client running: SteamAPI.Init answers false, so
// SteamManager.Initialized is false; RestartAppIfNecessary answers false for the invalid app id 0;
// SteamUserStats keeps the stats sent in memory, so a run can read what was sent.
// Nothing here quits the game.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public struct AppId_t
	{
		public uint m_AppId;

		public static explicit operator AppId_t(uint value) => new AppId_t { m_AppId = value };
	}

	public struct CGameID
	{
		public ulong m_GameID;

		public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }

		public static explicit operator ulong(CGameID id) => id.m_GameID;
	}

	public enum EResult { k_EResultOK = 1 }

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		// With no client, no callback ever arrives.
		public static Callback<T> Create(DispatchDelegate func) => new Callback<T>();
	}

	public static class SteamAPI
	{
		internal static bool initialized;

		// Without a Steam client a valid app is relaunched through Steam; id 0 is invalid.
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) => unOwnAppID.m_AppId != 0;

		public static bool Init() => initialized = false;
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID() => (AppId_t)0u;
	}

	public static class SteamUserStats
	{
		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

		public static bool RequestCurrentStats() => false;

		public static bool SetStat(string pchName, int nData)
		{
			stats[pchName] = nData;
			return true;
		}

		public static bool GetStat(string pchName, out int pData) => stats.TryGetValue(pchName, out pData);

		public static bool StoreStats() => true;

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			return false;
		}
	}
}

/// <summary>Steamworks.NET's manager script: initialized only when SteamAPI.Init succeeded.</summary>
public class SteamManager : MonoBehaviour
{
	public static bool Initialized => Steamworks.SteamAPI.initialized;
}
