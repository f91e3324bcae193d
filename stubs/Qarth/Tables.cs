// Stand-in for the Qarth framework: table files (DataStreamReader, TDTableMetaData, TableLoader) and Qarth's own tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Row = System.Collections.Generic.Dictionary<string, string>;

namespace Qarth
{
	public delegate void DTableOnParse(byte[] data);

	// Reads a tab-separated table: first line the column names, then one row a line.
	// MoreFieldOnRow moves to the next column of the current row and returns its column index (-1 at the end of the
	// row, which also moves to the next row); ReadInt/ReadFloat/ReadString read the current column.
	public class DataStreamReader
	{
		private string[] m_Head = new string[0];
		private List<string[]> m_Rows = new List<string[]>();
		private int m_Row;
		private int m_Col = -1;

		public DataStreamReader(byte[] data)
		{
			string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
			bool first = true;
			foreach (var raw in text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				if (line.Trim().Length == 0)
					continue;
				string[] fields = line.Split('\t');
				if (first)
				{
					for (int i = 0; i < fields.Length; ++i)
						fields[i] = fields[i].Trim();
					m_Head = fields;
					first = false;
				}
				else
					m_Rows.Add(fields);
			}
		}

		internal string[] head { get { return m_Head; } }

		public int GetRowCount() { return m_Rows.Count; }

		// Maps each file column to the class's slot for that column name (-1 when the class has no such field).
		public int[] GetFieldIndex(Dictionary<string, int> head)
		{
			var result = new int[m_Head.Length];
			for (int i = 0; i < m_Head.Length; ++i)
			{
				int slot;
				result[i] = head.TryGetValue(m_Head[i], out slot) ? slot : -1;
			}
			return result;
		}

		public int MoreFieldOnRow()
		{
			if (m_Row >= m_Rows.Count)
				return -1;
			m_Col++;
			if (m_Col >= m_Head.Length)
			{
				m_Col = -1;
				m_Row++;
				return -1;
			}
			return m_Col;
		}

		private string Current()
		{
			if (m_Row >= m_Rows.Count || m_Col < 0)
				return "";
			string[] row = m_Rows[m_Row];
			return m_Col < row.Length ? row[m_Col].Trim() : "";
		}

		public int ReadInt()
		{
			string s = Current();
			int v;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				return v;
			float f;
			return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (int)f : 0;
		}

		public float ReadFloat()
		{
			float f;
			return float.TryParse(Current(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
		}

		public string ReadString() { return Current(); }
	}

	public class TDTableMetaData
	{
		public Action<byte[]> onParse { get; private set; }
		public string tableName { get; private set; }

		public TDTableMetaData(Action<byte[]> onParse, string tableName)
		{
			this.onParse = onParse;
			this.tableName = tableName;
		}
	}

	public static class TableLoader
	{
		public static void Load(TDTableMetaData meta)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Table", meta.tableName + ".txt");
			byte[] data = new byte[0];
			if (File.Exists(path))
				data = File.ReadAllBytes(path);
			else
				Log.w("Table file missing: " + path);
			meta.onParse(data);
		}
	}

	// Rows of one of Qarth's own small tables, each as column name -> text.
	internal class SimpleTable
	{
		private List<Row> m_Rows = new List<Row>();

		public readonly TDTableMetaData metaData;

		public SimpleTable(string name) { metaData = new TDTableMetaData(Parse, name); }

		private void Parse(byte[] data)
		{
			var reader = new DataStreamReader(data);
			for (int r = reader.GetRowCount(); r > 0; --r)
			{
				var row = new Row();
				int col;
				while ((col = reader.MoreFieldOnRow()) != -1)
					row[reader.head[col]] = reader.ReadString();
				m_Rows.Add(row);
			}
		}

		// The first row whose id is the key, or null.
		public Row Find(string id) { return m_Rows.Find(row => Get(row, "id") == id); }

		// The rows that pass the filter, in order of their id number.
		public List<Row> Where(Func<Row, bool> filter) { return m_Rows.Where(filter).OrderBy(row => GetInt(row, "id")).ToList(); }

		public static string Get(Row row, string key)
		{
			string v;
			return row.TryGetValue(key, out v) ? v : "";
		}

		public static int GetInt(Row row, string key)
		{
			int v;
			return int.TryParse(Get(row, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}
	}

	public static class TDLanguageTable
	{
		private static SimpleTable s_Table = new SimpleTable("Language");

		public static TDTableMetaData metaData { get { return s_Table.metaData; } }

		public static string Get(string key)
		{
			Row row = s_Table.Find(key);
			return row != null ? SimpleTable.Get(row, "content") : key;
		}
	}

	public class TDPurchase
	{
		public string id;
		public int itemNum;
		public float price;
	}

	public static class TDPurchaseTable
	{
		private static SimpleTable s_Table = new SimpleTable("Purchase");

		public static TDTableMetaData metaData { get { return s_Table.metaData; } }

		public static TDPurchase GetData(string key)
		{
			Row row = s_Table.Find(key);
			if (row == null)
			{
				Log.w("Can't find key " + key + " in TDPurchase");
				return null;
			}
			return new TDPurchase { id = key, itemNum = SimpleTable.GetInt(row, "itemNum"), price = Helper.String2Float(SimpleTable.Get(row, "price")) };
		}
	}

	public class TDGuide
	{
		public int id;
		public int requireGuide;
		public string trigger;
	}

	public class TDGuideStep
	{
		public int id;
		public string commands;
	}

	public static class TDGuideTable
	{
		private static SimpleTable s_Table = new SimpleTable("Guide");

		public static TDTableMetaData metaData { get { return s_Table.metaData; } }

		public static List<TDGuide> dataList
		{
			get { return s_Table.Where(row => true).ConvertAll(row => new TDGuide { id = SimpleTable.GetInt(row, "id"), requireGuide = SimpleTable.GetInt(row, "requireGuide"), trigger = SimpleTable.Get(row, "trigger") }); }
		}
	}

	public static class TDGuideStepTable
	{
		private static SimpleTable s_Table = new SimpleTable("GuideStep");

		public static TDTableMetaData metaData { get { return s_Table.metaData; } }

		public static List<TDGuideStep> GetStepsOfGuide(int guideID)
		{
			return s_Table.Where(row => SimpleTable.GetInt(row, "guideID") == guideID).ConvertAll(row => new TDGuideStep { id = SimpleTable.GetInt(row, "id"), commands = SimpleTable.Get(row, "commands") });
		}
	}
}
