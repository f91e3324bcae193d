/*
 * Loads the Task table from raw bytes into a static dictionary keyed by each row's id and a list
 * in row order, the same way the Spin loader does. Parse resets both collections and builds one
 * TDTask per row. OnAddRow files each row unless its id is already taken. Reload reparses, and
 * GetData looks a row up by id.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	public static class TDTaskTable
	{
		/// <summary>
		/// Links the Parse callback to the table name Task, for any code that reads metaData.
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"Task");
		
		private static Dictionary<int, TDTask> m_DataCache = new Dictionary<int, TDTask>();
		
		private static List<TDTask> m_DataList = new List<TDTask>();	
			
		private static void CompleteRowAdd(TDTask tdData)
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
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader reader = new DataStreamReader(fileData);
			int nRowCount = reader.GetRowCount();
			int[] filedIndex = reader.GetFieldIndex(TDTask.GetFieldHeadIndex());	
			// Reset and CompleteRowAdd run after OnAddRow and do nothing here, so the stored
			// instance is exactly the one ReadRow filled.
			for (int iRow = 0; iRow < nRowCount; ++iRow)
			{
				TDTask member = new TDTask();
				member.ReadRow (reader, filedIndex);
				OnAddRow(member);
				member.Reset();
				CompleteRowAdd(member);
			}
			
			Log.i(string.Format("Parse Success TDTask"));
		}
		
		static void OnAddRow(TDTask memberInstance)
		{
			int nId = memberInstance.id;
			// On a repeated id the error is logged and the row is skipped. This keeps count and
			// dataList the same length.
			if(m_DataCache.ContainsKey(nId))
			{
				Log.e(string.Format("Invaild,  TDTaskTable Id already exists {0}", nId));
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

		public static List<TDTask> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDTask GetData(int key)
		{
			// A missing key logs a warning and yields null, so callers must check the result.
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			Log.w(string.Format("Can't find key {0} in TDTask", key));
			return null;
		}
	}	
}
