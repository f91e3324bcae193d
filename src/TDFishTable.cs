/*
 * Keeps the parsed Fish table in memory, keyed by plane_level and also in file order. Parse clears
 * both stores, builds one TDFish per row and adds it through OnAddRow, followed by the empty Reset
 * and CompleteRowAdd. The metadata object links Parse to the name "Fish", and Reload parses again.
 */
using System.Collections.Generic;
using Qarth;

/*
 *	由DT工具生成请勿修改
 *	请通过工具自动生成
 */
namespace SydaTia.Game
{
	public static class TDFishTable
	{
		private static Dictionary<int, TDFish> m_DataCache = new Dictionary<int, TDFish>();
		private static List<TDFish> m_DataList = new List<TDFish>();
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDFish> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		private static TDTableMetaData m_MetaData = new TDTableMetaData (Parse , "Fish");
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Returns null and logs a warning when the plane_level has no row.
		/// </summary>
		public static TDFish GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDFish",key));
			return null;
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear ();
			m_DataList.Clear ();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int size = dataR.GetRowCount ();
			int[] filedIndex = dataR.GetFieldIndex(TDFish.GetFieldHeadIndex ());
			for (int i = 0; i < size; i++) 
			{
				TDFish member = new TDFish();
				member.ReadRow(dataR,filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			Log.i("Parse Success TDFish");
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		private static void OnAddRow(TDFish memberInstance)
		{
			int key = memberInstance.plane_level;
			// When a plane_level repeats, the first row is kept and later rows go into neither the
			// dictionary nor the list.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDFishTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key,memberInstance);
            m_DataList.Add(memberInstance);
		}
		
		/// <summary>
		/// Parse calls this for every row, including duplicates that OnAddRow rejected.
		/// </summary>
		private static void CompleteRowAdd(TDFish tdData)
		{
         
		}
		
		private static DTableOnParse m_DTableOnParse;
	}
}
