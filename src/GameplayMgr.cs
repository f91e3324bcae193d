/*
 * Starts a game session and keeps its time-based state. InitGameplay creates the player data, the
 * "Game" loader and a sprite handler, and hands the loader to the fish and bird managers and the
 * effect pools. It also opens the world and gaming panels and starts music. It then checks offline
 * time, which may open the offline panel and restarts a repeating save of the last-play timestamp.
 * It also checks double-speed time, which broadcasts the speed state and polls it every second.
 * Unpausing re-runs the offline check, and losing focus saves the data.
 */
using Qarth;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SydaTia.Game
{
	public class GameplayMgr : TMonoSingleton<GameplayMgr>
	{
		private PlayerInfoMgr m_PlayerInfoMgr;

		private ResLoader m_Loader = null;
		private SpritesHandler m_SprHandler = null;
		public SpritesHandler GameSprHandler {
			get { return m_SprHandler; }
		}

		public Transform trsRootEffect;
		public Transform trsRootEntity;

		public bool isGuided;

		private bool m_IsInit;

		/// <summary>
		/// Handle from the per-minute save timer; StartTimeRecord cancels it before posting a new
		/// one, so only one repeating timer runs.
		/// </summary>
		private int m_GameplayTimer = 0;
		/// <summary>
		/// Remaining double-speed seconds, never negative.
		/// </summary>
		private int m_LastTime;
		/// <summary>
		/// Remaining seconds from the previous poll. It is -1 until the first poll, so no
		/// end-of-speed event fires on that poll.
		/// </summary>
		private int m_LastTimeRecord = -1;
		public void InitGameplay()
		{
			// PlayerInfoMgr's constructor loads the saved data, so it must come before any
			// GameData read below.
			m_PlayerInfoMgr = new PlayerInfoMgr();
			m_Loader = ResLoader.Allocate("Game", null);
			m_SprHandler = new SpritesHandler();

			// The loader must exist before these calls and InitGamePool, which all load prefabs
			// through it.
			FishMgr.S.Init(m_Loader);
			BirdMgr.S.Init(m_Loader);

			InitGamePool();

			UIMgr.S.OpenPanel(UIID.WorldUIPanel);

			TSingleton<EventSystem>.S.Register((int)EngineEventID.OnApplicationPauseChange, OnGamePauseChange);
			TSingleton<EventSystem>.S.Register((int)EngineEventID.OnApplicationFocusChange, OnGameFocusChange);

			UIMgr.S.OpenPanel(UIID.GamingPanel);
			SoundButton.defaultClickSound = Define.AUDIO_EFFECT_CLICK;
			AudioMgr.S.PlayBg("BGM_Normal");

			CheckTimeReward();
			CheckSpeedTime();

			// Fish and bird ticks in Update wait for this flag.
			m_IsInit = true;
			this.CallWithDelay(() =>
			{
				UIMgr.S.ClosePanelAsUIID(UIID.LogoPanel);
			}, 0.5f);
			DataAnalysisMgr.S.CustomEventDailySingle(Define.START_GAME);

			DataClassHandler<GameData>.data.GetCoins();
		}

		protected void InitGamePool() {
			EffectControl.S.InitEffectControl(m_Loader);

			GameObject prefab = m_Loader.LoadSync("StageIcon") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("StageIcon", prefab, 14, 10);
		}

		private void CheckSpeedTime()
		{
			if (DataClassHandler<GameData>.data.doubleSpeedTimeString != "0")
			{
				// The timestamp helper's result is negated and clamped at zero. A result of -120
				// gives 120 seconds left and double speed; a result of 30 gives 0 and default
				// speed.
				m_LastTime = Mathf.Max(0, -int.Parse(GameExtensions.GetSecFromTimestamps(DataClassHandler<GameData>.data.doubleSpeedTimeString).ToString()));
			}
			TSingleton<EventSystem>.S.Send((int)EventID.OnSpeedChange, (int)(m_LastTime>0 ? GameData.SpeedState.DOUBLE : GameData.SpeedState.DEFAULT));

			// Polls every second with no end count.
			Timer.S.Post2Scale(OnSpeedTimeCheck, 1, -1);
		}
		private void OnSpeedTimeCheck(int count)
		{
			if (DataClassHandler<GameData>.data.doubleSpeedTimeString != "0")
			{
				m_LastTime = Mathf.Max(0, -int.Parse(GameExtensions.GetSecFromTimestamps(DataClassHandler<GameData>.data.doubleSpeedTimeString).ToString()));
				// Default speed is sent only on the poll where the remaining time drops to zero
				// after being positive, so it fires once per double-speed period.
				if (m_LastTime == 0 && m_LastTimeRecord > 0)
				{
					Log.i("SpeedTime over");
					TSingleton<EventSystem>.S.Send((int)EventID.OnSpeedChange, (int)GameData.SpeedState.DEFAULT);
				}
				m_LastTimeRecord = m_LastTime;
			}
		}

		public void StartTimeRecord() {
			// Saves the timestamp at once, then every 60 seconds.
			OnGameTimeRecord(0);
			Timer.S.Cancel(m_GameplayTimer);
			m_GameplayTimer = Timer.S.Post2Really(OnGameTimeRecord, 60, -1);
		}

		// Update is called once per frame
		void Update()
		{
			EntityMgr.S.Tick(Time.deltaTime);

			if (m_IsInit)
			{
				FishMgr.S.Tick(Time.deltaTime);
				BirdMgr.S.Tick(Time.deltaTime);
			}
		}

		private void OnGamePauseChange(int key, params System.Object[] args) {
			// The first argument is the pause state, and only resuming triggers the offline check.
			bool isPause = (bool)args[0];
			if (isPause == false) {
				Log.i("Game Unpause.");
				CheckTimeReward();
			}
		}
		private void OnGameFocusChange(int key, params System.Object[] args)
		{
			bool isFous = (bool)args[0];
			if (!isFous)
			{
				DataClassHandler<GameData>.Save(false);
			}
		}

		public Transform GetStartPoint()
		{
			// Relies on the entity root holding a PathRoot child that contains Waypoint001.
			return trsRootEntity.Find("PathRoot").Find("Waypoint001");
		}

		private void OnGameTimeRecord(int count) {
			DataClassHandler<GameData>.data.SetLastPlayTime(GameExtensions.GetTimeStamp());
			DataClassHandler<GameData>.Save(false);
		}

		private void CheckTimeReward() {
			string lastPlayTimeString = DataClassHandler<GameData>.data.lastPlayTimeString;
			if (lastPlayTimeString != "0")
			{
				System.DateTime start = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
				string ts = GameExtensions.GetTimeStamp();
				if (!string.IsNullOrEmpty(ts))
				{
					long now = long.Parse(ts);
					// After this call, now holds the stored last-play time in milliseconds since
					// 1970, which becomes last below.
					long.TryParse(lastPlayTimeString, out now);
					System.DateTime last = start.AddMilliseconds(now);

					// Counts whole minutes since last play. For example, 10 minutes away opens the
					// offline panel with 10, while 2 minutes or less opens nothing.
					int rewardCount = (int)(System.DateTime.Now - last).TotalMinutes;
					Log.i(rewardCount);
					if (rewardCount > 2)
					{
						Log.i("from last time played: " + rewardCount);
						UIMgr.S.OpenTopPanel(UIID.OfflinePanel, null, rewardCount);
					}
				}
			}
			// Runs on every unpause as well, replacing the minute record timer.
			StartTimeRecord();
		}

		public bool CheckisOnline()
		{
			// Only the reachability setting is checked.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				return false;
			}
			return true;
		}
	}
}
