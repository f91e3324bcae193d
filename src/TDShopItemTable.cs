/*
 * Keeps the parsed ShopItem table in memory, keyed by id and in file order. Parse clears both
 * stores and builds one TDShopItem per row. Each row passes through OnAddRow, then the empty Reset
 * and CompleteRowAdd. The metadata object links Parse to the name "ShopItem", and Reload parses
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
	public static class TDShopItemTable
	{
		private static Dictionary<int, TDShopItem> m_DataCache = new Dictionary<int, TDShopItem>();
		private static List<TDShopItem> m_DataList = new List<TDShopItem>();
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDShopItem> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		private static TDTableMetaData m_MetaData = new TDTableMetaData (Parse , "ShopItem");
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Logs a warning and returns null for an id that is not loaded.
		/// </summary>
		public static TDShopItem GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDShopItem",key));
			return null;
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear ();
			m_DataList.Clear ();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int size = dataR.GetRowCount ();
			int[] filedIndex = dataR.GetFieldIndex(TDShopItem.GetFieldHeadIndex ());
			for (int i = 0; i < size; i++) 
			{
				TDShopItem member = new TDShopItem();
				member.ReadRow(dataR,filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			Log.i("Parse Success TDShopItem");
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		private static void OnAddRow(TDShopItem memberInstance)
		{
			int key = memberInstance.id;
			// When an id repeats, the first row is kept, so count and dataList still agree.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDShopItemTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}
		
		/// <summary>
		/// Has no extra per-row work, yet Parse calls it for every row, including rejected
		/// duplicates.
		/// </summary>
		private static void CompleteRowAdd(TDShopItem tdData)
		{
         
		}
		
		private static DTableOnParse m_DTableOnParse;
	}
}
