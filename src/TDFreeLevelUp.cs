/*
 * Holds one row of the FreeLevelUp table with three integer columns: minus_level, added_level and
 * rate. TDFreeLevelUpTable keys these rows by minus_level and compares rate against a random roll
 * in CheckFreeUp.
 */
using Qarth;

namespace SydaTia.Game
{
	public class TDFreeLevelUp
	{
		private EInt m_Minus_level = 0;
		public int minus_level {
		    get { return m_Minus_level; }
		}
 
		private EInt m_Added_level = 0;
		public int added_level {
		    get { return m_Added_level; }
		}
 
		private EInt m_Rate = 0;
		public int rate {
		    get { return m_Rate; }
		}
 
		public TDFreeLevelUp()
		{
		}
 
		public void Reset()
		{
		}
 
		/// <summary>
		/// Slots outside 0–2 are ignored, and a missing column leaves its field at 0.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int index = 0;
			while ( (index = dataR.MoreFieldOnRow ()) >= 0 )
			{
				switch (filedIndex[index]) 
				{
					case 0:
						m_Minus_level = dataR.ReadInt();
					break;
						case 1:
						m_Added_level = dataR.ReadInt();
					break;
						case 2:
						m_Rate = dataR.ReadInt();
					break;
					default:
					break;
				}
			}
		}
		public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
			System.Collections.Generic.Dictionary<string, int> indexFromFieldName = new System.Collections.Generic.Dictionary<string, int>(3);
					indexFromFieldName.Add("Minus_level", 0);
					indexFromFieldName.Add("Added_level", 1);
					indexFromFieldName.Add("Rate", 2);
			return indexFromFieldName;
		}
	}
}
