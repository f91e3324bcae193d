/*
 * Holds one row of the Fish table: an integer level, two text columns and two float columns stored
 * as EFloat. ReadRow fills the fields as the reader yields columns, using the slot numbers from
 * GetFieldHeadIndex. TDFishTable keys these rows by plane_level.
 */
using Qarth;

namespace SydaTia.Game
{
	public class TDFish
	{
		private EInt m_Plane_level = 0;
		public int plane_level {
		    get { return m_Plane_level; }
		}
 
		private string m_Plane_name;
		public string plane_name {
		    get { return m_Plane_name; }
		}
 
		private string m_Model;
		public string model {
		    get { return m_Model; }
		}
 
		private EFloat m_Earnings = 0;
		public float earnings {
		    get { return m_Earnings; }
		}
 
		private EFloat m_Speed = 0;
		public float speed {
		    get { return m_Speed; }
		}
 
		public TDFish()
		{
		}
 
		public void Reset()
		{
		}
 
		/// <summary>
		/// A column whose slot is outside 0–4 is passed over. Any column missing from the file
		/// leaves its field at 0 or null.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int index = 0;
			while ( (index = dataR.MoreFieldOnRow ()) >= 0 )
			{
				switch (filedIndex[index]) 
				{
					case 0:
						m_Plane_level = dataR.ReadInt();
					break;
						case 1:
						m_Plane_name = dataR.ReadString();
					break;
						case 2:
						m_Model = dataR.ReadString();
					break;
						case 3:
						m_Earnings = dataR.ReadFloat();
					break;
						case 4:
						m_Speed = dataR.ReadFloat();
					break;
					default:
					break;
				}
			}
		}
		/// <summary>
		/// The slot numbers here must match ReadRow's case labels; the capacity of 5 equals the
		/// number of entries.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
			System.Collections.Generic.Dictionary<string, int> indexFromFieldName = new System.Collections.Generic.Dictionary<string, int>(5);
					indexFromFieldName.Add("Plane_level", 0);
					indexFromFieldName.Add("Plane_name", 1);
					indexFromFieldName.Add("Model", 2);
					indexFromFieldName.Add("Earnings", 3);
					indexFromFieldName.Add("Speed", 4);
			return indexFromFieldName;
		}
	}
}
