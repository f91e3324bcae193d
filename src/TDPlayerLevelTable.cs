/*
 * Loads the PlayerLevel table keyed by user_level and in file order. CompleteRowAdd also builds
 * m_ExpMap, which maps each user_level to its level_up_exp, and GetEXPByLevel reads from it. Parse
 * clears all three collections before reading, so Reload starts from empty.
 */
using System.Collections.Generic;
using Qarth;

/*
 *	由DT工具生成请勿修改
 *	请通过工具自动生成
 */
namespace SydaTia.Game
{
	public static class TDPlayerLevelTable
	{
		private static Dictionary<int, TDPlayerLevel> m_DataCache = new Dictionary<int, TDPlayerLevel>();
		private static List<TDPlayerLevel> m_DataList = new List<TDPlayerLevel>();
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDPlayerLevel> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		private static TDTableMetaData m_MetaData = new TDTableMetaData (Parse , "PlayerLevel");
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Returns null and logs a warning when the user_level has no row.
		/// </summary>
		public static TDPlayerLevel GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDPlayerLevel",key));
			return null;
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear ();
			m_DataList.Clear ();
			// Must be cleared here because CompleteRowAdd fills it with Dictionary.Add, which
			// would throw on keys left from an earlier parse.
			m_ExpMap.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int size = dataR.GetRowCount ();
			int[] filedIndex = dataR.GetFieldIndex(TDPlayerLevel.GetFieldHeadIndex ());
			for (int i = 0; i < size; i++) 
			{
				TDPlayerLevel member = new TDPlayerLevel();
				member.ReadRow(dataR,filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			Log.i("Parse Success TDPlayerLevel");
        }

		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}

        private static Dictionary<int, int> m_ExpMap = new Dictionary<int, int>();
        /// <summary>
        /// Returns 0 for a level with no row, because TryGetValue sets the out value to its
        /// default. Callers cannot tell a missing level from one whose exp is 0.
        /// </summary>
        public static int GetEXPByLevel(int level)
        {
            int _exp;
            m_ExpMap.TryGetValue(level, out _exp);
            return _exp;
        }

		private static void OnAddRow(TDPlayerLevel memberInstance)
		{
			int key = memberInstance.user_level;
			// When a user_level repeats, the first row is kept and the duplicate is logged and
			// skipped.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDPlayerLevelTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}
		
		/// <summary>
		/// Runs even for rows that OnAddRow rejected, so a repeated user_level throws here after
		/// the error log.
		/// </summary>
		private static void CompleteRowAdd(TDPlayerLevel tdData)
		{
            m_ExpMap.Add(tdData.user_level,tdData.level_up_exp);
        }
		
		private static DTableOnParse m_DTableOnParse;
	}
}
