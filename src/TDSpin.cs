/*
 * Holds one row of the Spin table as five integer columns, filled by ReadRow and read back through
 * read-only properties. ReadRow relies on a column map that the table loader builds from
 * GetFieldHeadIndex, so the two methods must agree on slot numbers.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	public class TDSpin 
	{
		private EInt m_Spin_id = 0;
		private EInt m_Reward_type = 0;
		private EInt m_Reward_num = 0;
		private EInt m_Weight_normal = 0;
		private EInt m_Weight_special = 0;
		
		public TDSpin()
		{
		}

		public void Reset()
		{
		}

		public int spin_id
		{
			get
			{
				return m_Spin_id;
			}
		}
		
		public int reward_type
		{
			get
			{
				return m_Reward_type;
			}
		}
		
		public int reward_num
		{
			get
			{
				return m_Reward_num;
			}
		}
		
		public int weight_normal
		{
			get
			{
				return m_Weight_normal;
			}
		}
		
		public int weight_special
		{
			get
			{
				return m_Weight_special;
			}
		}
		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int iField = 0;
			// MoreFieldOnRow gives the position of the next field in the row, or -1 when the row
			// ends. filedIndex turns that position into one of the slot numbers handled below, and
			// any other slot leaves the fields at 0.
			while ((iField = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[iField])
				{
					case 0:
						m_Spin_id = dataR.ReadInt();
						break;
					case 1:
						m_Reward_type = dataR.ReadInt();
						break;
					case 2:
						m_Reward_num = dataR.ReadInt();
						break;
					case 3:
						m_Weight_normal = dataR.ReadInt();
						break;
					case 4:
						m_Weight_special = dataR.ReadInt();
						break;
					default:
						break;
				}
			}
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> _index = new Dictionary<string, int>(5);
			// Keys must match the column header names exactly, and each number must match a case
			// label in ReadRow.
			_index.Add("Spin_id", 0);
			_index.Add("Reward_type", 1);
			_index.Add("Reward_num", 2);
			_index.Add("Weight_normal", 3);
			_index.Add("Weight_special", 4);
			return _index;
		}
	}	
}
