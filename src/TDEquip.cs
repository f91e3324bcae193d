/*
 * Holds one row of the Equip table in private fields behind read-only accessors. GetFieldHeadIndex
 * numbers each expected column header from 0 to 6, and the table class turns that into the
 * per-column slot array. ReadRow then reads each field the reader reports into the member for its
 * slot. Integer columns are stored as EInt and come back from the accessors as plain int.
 */
using Qarth;

namespace SydaTia.Game
{
	public class TDEquip
	{
		private EInt m_Equip_id = 0;
		public int equip_id {
		    get { return m_Equip_id; }
		}
 
		private string m_Equip_name;
		public string equip_name {
		    get { return m_Equip_name; }
		}
 
		private EInt m_Equip_type = 0;
		public int equip_type {
		    get { return m_Equip_type; }
		}
 
		private string m_Equip_value;
		public string equip_value {
		    get { return m_Equip_value; }
		}
 
		private EInt m_Equip_price = 0;
		public int equip_price {
		    get { return m_Equip_price; }
		}
 
		private EInt m_Equip_price_unit = 0;
		public int equip_price_unit {
		    get { return m_Equip_price_unit; }
		}
 
		private EInt m_Equip_level = 0;
		public int equip_level {
		    get { return m_Equip_level; }
		}
 
		public TDEquip()
		{
		}
 
		public void Reset()
		{
		}
 
		/// <summary>
		/// Loops while MoreFieldOnRow gives a non-negative column position, and filedIndex turns
		/// that position into a slot; a slot outside 0–6 falls to default and sets nothing. A
		/// column absent from the file leaves its field at 0, or null for strings.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int index = 0;
			while ( (index = dataR.MoreFieldOnRow ()) >= 0 )
			{
				switch (filedIndex[index]) 
				{
					case 0:
						m_Equip_id = dataR.ReadInt();
					break;
						case 1:
						m_Equip_name = dataR.ReadString();
					break;
						case 2:
						m_Equip_type = dataR.ReadInt();
					break;
						case 3:
						m_Equip_value = dataR.ReadString();
					break;
						case 4:
						m_Equip_price = dataR.ReadInt();
					break;
						case 5:
						m_Equip_price_unit = dataR.ReadInt();
					break;
						case 6:
						m_Equip_level = dataR.ReadInt();
					break;
					default:
					break;
				}
			}
		}
		/// <summary>
		/// These numbers must stay in step with ReadRow's case labels; changing one side alone
		/// leaves a column unread or read into the wrong field.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
			System.Collections.Generic.Dictionary<string, int> indexFromFieldName = new System.Collections.Generic.Dictionary<string, int>(7);
					indexFromFieldName.Add("Equip_id", 0);
					indexFromFieldName.Add("Equip_name", 1);
					indexFromFieldName.Add("Equip_type", 2);
					indexFromFieldName.Add("Equip_value", 3);
					indexFromFieldName.Add("Equip_price", 4);
					indexFromFieldName.Add("Equip_price_unit", 5);
					indexFromFieldName.Add("Equip_level", 6);
			return indexFromFieldName;
		}
	}
}
