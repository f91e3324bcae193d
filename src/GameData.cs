/*
 * Player save data. Currencies are persisted as decimal strings and cached as BigInteger, fish
 * records live in FishData, and four item slots are created on reset. Currency getters parse the
 * string lazily. The add methods update both the cache and the string, then mark the data dirty.
 * OnDataLoadFinish reattaches FishData to the dirty recorder after loading.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	public class GameData : IDataClass 
	{
		public enum SpeedState { DEFAULT = 1, DOUBLE = 2 }

		public static GameData data { get { return DataClassHandler<GameData>.data; } }

		private BigInteger m_CoinCount = null;
        private BigInteger m_GoldCount = null;
		private BigInteger m_GemCount = null;

		public string strCoins;
        public string strGolds;
        public string strGems;
        public string lastPlayTimeString;
        public string doubleSpeedTimeString;
        public FishData fishData;

		public int playerLevel;
		public int playerExp;

		public List<ItemInfo> m_ItemInfo = new List<ItemInfo>();
		public int RunwayLevel;
		public int DiscountLevel;
		public int MaxRunwayCount;

		public GameData()
		{
			SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
		}

		public override void InitWithEmptyData()
		{
			// Currency strings that already hold a value survive a reset, and only empty ones get
			// defaults, so a fresh player starts with 2000 coins.
			if (string.IsNullOrEmpty(strCoins))
				strCoins = "2000";
            if (string.IsNullOrEmpty(strGolds))
                strGolds = "0";
            if (string.IsNullOrEmpty(strGems))
                strGems = "0";
            lastPlayTimeString = "0";
            doubleSpeedTimeString = "0";
            m_CoinCount = new BigInteger(strCoins);
            m_GoldCount = new BigInteger(strGolds);
            m_GemCount = new BigInteger(strGems);
            // A new FishData replaces the old one; its dirty recorder is set only in
            // OnDataLoadFinish.
            fishData = new FishData();
            playerLevel = 1;
            playerExp = 0;
            RunwayLevel = 0;
			DiscountLevel = 0;
			MaxRunwayCount = 2;

			m_ItemInfo.Clear();
			// Creates four slots with IDs 0 to 3, each with ShowID 0 and isStage false.
			for (int i = 0; i < 4; ++i)
			{
				ItemInfo info = new ItemInfo();
				info.isStage = false;
				info.ID = i;
				info.ShowID = 0;
				m_ItemInfo.Add(info);
			}
        }

        public override void OnDataLoadFinish()
		{
            fishData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
		}

		public void ResetData()
		{
			fishData.ResetDataDirty();
			InitWithEmptyData();
        }

		public BigInteger GetCoins()
		{
			if (m_CoinCount == null)
				m_CoinCount = new BigInteger(strCoins);

			return m_CoinCount;
		}

        public BigInteger GetGolds()
        {
            if (m_GoldCount == null)
                m_GoldCount = new BigInteger(strGolds);

            return m_GoldCount;
        }

		public BigInteger GetGems()
        {
			if (m_GemCount == null)
				m_GemCount = new BigInteger(strGems);

			return m_GemCount;
		}

		public void AddCoinCount(BigInteger count)
		{
			m_CoinCount = GetCoins() + count;

			// Negative totals clamp to zero, so 50 coins plus -80 stores 0.
			if (m_CoinCount < 0)
				m_CoinCount = 0;

			strCoins = m_CoinCount.ToString();
			SetDataDirty();
		}

        public void AddGoldCount(BigInteger count)
        {
            m_GoldCount = GetGolds() + count;

            if (m_GoldCount < 0)
                m_GoldCount = 0;

            strGolds = m_GoldCount.ToString();
            SetDataDirty();
        }

        public void AddGemCount(BigInteger count)
        {
			m_GemCount = GetGems() + count;

			if (m_GemCount < 0)
				m_GemCount = 0;

			strGems = m_GemCount.ToString();
			SetDataDirty();
        }

		public void SetLastPlayTime( string time )
		{
			// Both strings are parsed as longs, and a non-numeric string makes long.Parse throw.
			// Only a later time replaces the stored one, so the value never decreases.
			if (long.Parse(time) > long.Parse(lastPlayTimeString))
			{
				lastPlayTimeString = time;
                SetDataDirty();
			}	
		}

		public int GetEXPByLevel(int level)
        {
			return TDPlayerLevelTable.GetEXPByLevel(level);
        }

		public int GetMaxItemCount()
        {
			return m_ItemInfo.Count;
        }

		public ItemInfo GetItemInfoByIndex(int index)
        {
			// An index at or past the slot count returns null instead of throwing.
			if(index < m_ItemInfo.Count)
				return m_ItemInfo[index];

			return null;
        }
    }

}
