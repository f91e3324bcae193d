/*
 * Loads the Spin table from raw bytes into two static collections: a dictionary keyed by spin_id
 * and a list in row order. Parse clears both and reads each row into a new TDSpin. It then adds
 * the row through OnAddRow and calls Reset and CompleteRowAdd, which do nothing here. Reload
 * simply reparses, and GetData, count and dataList serve the loaded rows.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	public static class TDSpinTable
	{
		/// <summary>
		/// Pairs the Parse callback with the table name, and exposes the pair through metaData.
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"Spin");
		
		private static Dictionary<int, TDSpin> m_DataCache = new Dictionary<int, TDSpin>();
		
		private static List<TDSpin> m_DataList = new List<TDSpin>();	
			
		private static void CompleteRowAdd(TDSpin tdData)
		{
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}		
		}	
		
		public static void Parse(byte[] fileData)
		{	
			// Clearing first makes a reload replace the old rows rather than add to them.
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader reader = new DataStreamReader(fileData);
			int nRowCount = reader.GetRowCount();
			int[] filedIndex = reader.GetFieldIndex(TDSpin.GetFieldHeadIndex());	
			for (int iRow = 0; iRow < nRowCount; ++iRow)
			{
				TDSpin member = new TDSpin();
				member.ReadRow (reader, filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			
			Log.i(string.Format("Parse Success TDSpin"));
		}
		
		static void OnAddRow(TDSpin memberInstance)
		{
			int nId = memberInstance.spin_id;
			// A duplicate spin_id is logged and the later row is left out of both collections. The
			// first row with an id wins, and count stays equal to dataList.Count.
			if(m_DataCache.ContainsKey(nId))
			{
				Log.e(string.Format("Invaild,  TDSpinTable Id already exists {0}", nId));
				return;
			}
			
			m_DataCache.Add(nId, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);			
		}
		
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}

		public static List<TDSpin> dataList
		{
			get
			{
				// Callers get the live list, which the next Parse clears and refills.
				return m_DataList;
			}
		}

		public static TDSpin GetData(int key)
		{
			// An absent key logs a warning and yields null, so callers must check the result.
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			Log.w(string.Format("Can't find key {0} in TDSpin", key));
			return null;
		}
	}	
}
