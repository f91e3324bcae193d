/*
 * Loads the FreeLevelUp table keyed by minus_level and copies each row into the public FreeupMap
 * under the same key. CheckFreeUp looks up FreeupMap by the gap between the player's max fish
 * level and a given level, then rolls against that row's rate. Parse clears FreeupMap together
 * with the main stores, so Reload rebuilds it.
 */
using System.Collections.Generic;
using Qarth;
/*
 *	由DT工具生成请勿修改
 *	请通过工具自动生成
 */
namespace SydaTia.Game
{
	public static class TDFreeLevelUpTable
	{
		private static Dictionary<int, TDFreeLevelUp> m_DataCache = new Dictionary<int, TDFreeLevelUp>();
		private static List<TDFreeLevelUp> m_DataList = new List<TDFreeLevelUp>();
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDFreeLevelUp> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		private static TDTableMetaData m_MetaData = new TDTableMetaData (Parse , "FreeLevelUp");
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Returns null and logs a warning when no row has this minus_level.
		/// </summary>
		public static TDFreeLevelUp GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDFreeLevelUp",key));
			return null;
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear ();
			m_DataList.Clear ();
			FreeupMap.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int size = dataR.GetRowCount ();
			int[] filedIndex = dataR.GetFieldIndex(TDFreeLevelUp.GetFieldHeadIndex ());
			for (int i = 0; i < size; i++) 
			{
				TDFreeLevelUp member = new TDFreeLevelUp();
				member.ReadRow(dataR,filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			Log.i("Parse Success TDFreeLevelUp");
        }

		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}

        /// <summary>
        /// Holds the same rows as m_DataCache, keyed by minus_level, and is filled only by
        /// CompleteRowAdd.
        /// </summary>
        public static Dictionary<int, TDFreeLevelUp> FreeupMap = new Dictionary<int, TDFreeLevelUp>();
        /// <summary>
        /// Example: with maxLevel 10 and level 7 the gap is 3. If the row for 3 has rate 30, the
        /// method returns true only when the roll is below 30. maxLevel is read from GameData on
        /// every call.
        /// </summary>
        public static bool CheckFreeUp(int level)
        {
            int maxLevel = GameData.data.fishData.maxLevel;
            int levelGap = (maxLevel - level);

            int roll = RandomHelper.Range(0, 100);// 获取0-100的随机数
            // A gap with no table row, for example a level above the max, returns false.
            TDFreeLevelUp freeUp;
            if (FreeupMap.TryGetValue(levelGap, out freeUp) && roll < freeUp.rate)// 随机数小于表中的rate时返回true
            {
                return true;
            }
            return false;
        }

        private static void OnAddRow(TDFreeLevelUp memberInstance)
		{
			int key = memberInstance.minus_level;
			// When a minus_level repeats, the first row is kept and the duplicate is logged and
			// skipped.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDFreeLevelUpTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}
		
		/// <summary>
		/// Parse calls this even for rows that OnAddRow rejected, so a repeated minus_level makes
		/// Dictionary.Add throw here after the error is logged.
		/// </summary>
		private static void CompleteRowAdd(TDFreeLevelUp tdData)
		{
            FreeupMap.Add(tdData.minus_level, tdData);
        }
		
		private static DTableOnParse m_DTableOnParse;
	}
}
