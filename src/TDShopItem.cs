/*
 * Holds one row of the ShopItem table: id, hot and discount as EInt, and icon as a string. ReadRow
 * fills the fields using the slot numbers from GetFieldHeadIndex, and TDShopItemTable keys the
 * rows by id.
 */
using Qarth;

namespace SydaTia.Game
{
	public class TDShopItem
	{
		private EInt m_Id = 0;
		public int id {
		    get { return m_Id; }
		}
 
		private EInt m_Hot = 0;
		public int hot {
		    get { return m_Hot; }
		}
 
		private EInt m_Discount = 0;
		public int discount {
		    get { return m_Discount; }
		}
 
		private string m_Icon;
		public string icon {
		    get { return m_Icon; }
		}
 
		public TDShopItem()
		{
		}
 
		public void Reset()
		{
		}
 
		/// <summary>
		/// Slots outside 0–3 are ignored, and missing columns leave 0 or null.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int index = 0;
			while ( (index = dataR.MoreFieldOnRow ()) >= 0 )
			{
				switch (filedIndex[index]) 
				{
					case 0:
						m_Id = dataR.ReadInt();
					break;
						case 1:
						m_Hot = dataR.ReadInt();
					break;
						case 2:
						m_Discount = dataR.ReadInt();
					break;
						case 3:
						m_Icon = dataR.ReadString();
					break;
					default:
					break;
				}
			}
		}
		/// <summary>
		/// The four slot numbers must match ReadRow's case labels.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
			System.Collections.Generic.Dictionary<string, int> indexFromFieldName = new System.Collections.Generic.Dictionary<string, int>(4);
					indexFromFieldName.Add("Id", 0);
					indexFromFieldName.Add("Hot", 1);
					indexFromFieldName.Add("Discount", 2);
					indexFromFieldName.Add("Icon", 3);
			return indexFromFieldName;
		}
	}
}
