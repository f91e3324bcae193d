/*
 * Loads the Equip table into a dictionary keyed by equip_id and a file-ordered list. It also
 * splits rows by equip_type into two maps keyed by equip_level: type 1 goes to RunwayMap, and
 * every other type goes to DiscountMap. Parse clears all four collections first, so Reload
 * replaces the data instead of appending to it. GetEquipOrderList reads the player's RunwayLevel
 * and DiscountLevel from GameData and puts the next level of each track ahead of the remaining
 * levels.
 */
using System.Collections.Generic;
using System;
using Qarth;
/*
 *	由DT工具生成请勿修改
 *	请通过工具自动生成
 */
namespace SydaTia.Game
{
	public static class TDEquipTable
	{
        private static Dictionary<int, TDEquip> m_DataCache = new Dictionary<int, TDEquip>();
        private static List<TDEquip> m_DataList = new List<TDEquip>();
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}

        public static List<TDEquip> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		private static TDTableMetaData m_MetaData = new TDTableMetaData (Parse , "Equip");
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Logs a warning and returns null when the equip_id is not loaded.
		/// </summary>
		public static TDEquip GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDEquip",key));
			return null;
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear ();
            m_DataList.Clear ();
            // These maps are filled with Dictionary.Add, so without clearing them a second parse
            // would throw on the first level that is already present.
            RunwayMap.Clear();
            DiscountMap.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int size = dataR.GetRowCount ();
			int[] filedIndex = dataR.GetFieldIndex(TDEquip.GetFieldHeadIndex ());
			for (int i = 0; i < size; i++) 
			{
                TDEquip member = new TDEquip();
				member.ReadRow(dataR,filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			Log.i("Parse Success TDEquip");
        }

        private static Dictionary<int, TDEquip> RunwayMap = new Dictionary<int, TDEquip>();
        private static Dictionary<int, TDEquip> DiscountMap = new Dictionary<int, TDEquip>();
        /// <summary>
        /// Example: with runway levels 1–3 and RunwayLevel 1, and discount levels 1–2 and
        /// DiscountLevel 2, runway level 2 goes first. Discount level 3 is absent, so nothing is
        /// added for that track. The loops then add R1 and R3, then D1 and D2. The result is R2,
        /// R1, R3, D1, D2.
        /// </summary>
        public static List<TDEquip> GetEquipOrderList()
        {
            List<TDEquip> orderList = new List<TDEquip>();

            TDEquip runwayTD;
            // Once the level exceeds the row count this lookup is skipped. When level+1 is not a
            // key, TryGetValue leaves runwayTD null and the null check drops it.
            if (GameData.data.RunwayLevel <= RunwayMap.Count)
            {
                RunwayMap.TryGetValue(GameData.data.RunwayLevel + 1, out runwayTD);
                if (runwayTD != null)
                {
                    orderList.Add(runwayTD);
                }
            }

            TDEquip discountTD;
            if (GameData.data.DiscountLevel <= DiscountMap.Count)
            {
                DiscountMap.TryGetValue(GameData.data.DiscountLevel + 1, out discountTD);
                if (discountTD != null)
                {
                    orderList.Add(discountTD);
                }
            }

            // Lists levels 1 to Count, except the next level already added above.
            for (int i = 1; i <= RunwayMap.Count; i++)
            {
                // Skips only the level placed at the front; if none was placed, every level from 1
                // to Count is added.
                if (i != GameData.data.RunwayLevel + 1)
                {
                    // The indexer throws if levels are not contiguous from 1, because the loop
                    // assumes every key from 1 to Count exists.
                    orderList.Add(RunwayMap[i]);
                }
            }

            for (int i = 1; i <= DiscountMap.Count; i++)
            {
                if (i != GameData.data.DiscountLevel + 1)
                {
                    orderList.Add(DiscountMap[i]);
                }
            }

            return orderList;
        }

		private static void OnAddRow(TDEquip memberInstance)
		{
			// When an equip_id repeats, the first row is kept and later ones are logged and
			// dropped.
			int key = memberInstance.equip_id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDEquipTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}
		
		/// <summary>
		/// Parse calls this for every row, including rows that OnAddRow rejected, so those rows
		/// still enter a level map. Dictionary.Add throws if two rows of the same track share an
		/// equip_level.
		/// </summary>
		private static void CompleteRowAdd(TDEquip tdData)
		{
            if (tdData.equip_type == 1)
            {
                RunwayMap.Add(tdData.equip_level, tdData);
            }
            else
            {
                DiscountMap.Add(tdData.equip_level, tdData);
            }
        }
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		private static DTableOnParse m_DTableOnParse;
	}
}
