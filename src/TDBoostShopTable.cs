/*
 * Keeps the parsed BoostShop table in memory, both keyed by each row's boost_id and in file order.
 * Parse empties both stores, asks the reader for the row count and a column-to-slot map, then
 * builds one TDBoostShop per row and passes it through OnAddRow, Reset and CompleteRowAdd in that
 * order. The metadata object pairs Parse with the table name "BoostShop", and Reload simply parses
 * again.
 */
using System.Collections.Generic;
using Qarth;

/*
 *	由DT工具生成请勿修改
 *	请通过工具自动生成
 */
namespace SydaTia.Game
{
	public static class TDBoostShopTable
	{
		private static Dictionary<int, TDBoostShop> m_DataCache = new Dictionary<int, TDBoostShop>();
		private static List<TDBoostShop> m_DataList = new List<TDBoostShop>();
		/// <summary>
		/// Matches dataList's length, because OnAddRow adds a row to both stores or to neither.
		/// </summary>
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDBoostShop> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		private static TDTableMetaData m_MetaData = new TDTableMetaData (Parse , "BoostShop");
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Logs a warning and returns null for an unknown key, so callers must check the result.
		/// </summary>
		public static TDBoostShop GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDBoostShop",key));
			return null;
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear ();
			m_DataList.Clear ();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int size = dataR.GetRowCount ();
			int[] filedIndex = dataR.GetFieldIndex(TDBoostShop.GetFieldHeadIndex ());
			for (int i = 0; i < size; i++) 
			{
				TDBoostShop member = new TDBoostShop();
				member.ReadRow(dataR,filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			Log.i("Parse Success TDBoostShop");
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		private static void OnAddRow(TDBoostShop memberInstance)
		{
			int key = memberInstance.boost_id;
			// When a boost_id repeats, the first row is kept and later ones are logged and
			// dropped.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDBoostShopTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}
		
		private static void CompleteRowAdd(TDBoostShop tdData)
		{
         
		}
		
		private static DTableOnParse m_DTableOnParse;
	}
}
