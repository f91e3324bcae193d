/*
 * Keeps the parsed FishPrice table in memory, keyed by plane_level and also in file order. Parse
 * clears both stores, builds one TDFishPrice per row from the reader and adds it through OnAddRow.
 * It then calls Reset and CompleteRowAdd, which do nothing here. The metadata object links Parse
 * to the name "FishPrice".
 */
using System.Collections.Generic;
using Qarth;

/*
 *	由DT工具生成请勿修改
 *	请通过工具自动生成
 */
namespace SydaTia.Game
{
	public static class TDFishPriceTable
	{
		private static Dictionary<int, TDFishPrice> m_DataCache = new Dictionary<int, TDFishPrice>();
		private static List<TDFishPrice> m_DataList = new List<TDFishPrice>();
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDFishPrice> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		private static TDTableMetaData m_MetaData = new TDTableMetaData (Parse , "FishPrice");
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Returns null and logs a warning when no row has this plane_level.
		/// </summary>
		public static TDFishPrice GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDFishPrice",key));
			return null;
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear ();
			m_DataList.Clear ();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int size = dataR.GetRowCount ();
			int[] filedIndex = dataR.GetFieldIndex(TDFishPrice.GetFieldHeadIndex ());
			for (int i = 0; i < size; i++) 
			{
				TDFishPrice member = new TDFishPrice();
				member.ReadRow(dataR,filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			Log.i("Parse Success TDFishPrice");
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		private static void OnAddRow(TDFishPrice memberInstance)
		{
			int key = memberInstance.plane_level;
			// When a plane_level repeats, the first row wins and the rest are logged and dropped
			// from both stores.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDFishPriceTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}
		
		/// <summary>
		/// Has no per-row step, but Parse still calls it for every row, including rejected
		/// duplicates.
		/// </summary>
		private static void CompleteRowAdd(TDFishPrice tdData)
		{
         
		}
		
		private static DTableOnParse m_DTableOnParse;
	}
}
