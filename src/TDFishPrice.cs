/*
 * Holds one row of the FishPrice table: eight columns mixing EInt, EFloat and string fields.
 * profit_per_circle and plane_price are kept as the raw strings from the file, not as numbers.
 * ReadRow fills the fields through the slot numbers that GetFieldHeadIndex assigns, and
 * TDFishPriceTable keys rows by plane_level.
 */
using Qarth;

namespace SydaTia.Game
{
	public class TDFishPrice
	{
		private EInt m_Plane_level = 0;
		public int plane_level {
		    get { return m_Plane_level; }
		}
 
		private EFloat m_SpeedRate = 0;
		public float speedRate {
		    get { return m_SpeedRate; }
		}
 
		private string m_Profit_per_circle;
		public string profit_per_circle {
		    get { return m_Profit_per_circle; }
		}
 
		private EInt m_Merge_exp = 0;
		public int merge_exp {
		    get { return m_Merge_exp; }
		}
 
		private string m_Plane_price;
		public string plane_price {
		    get { return m_Plane_price; }
		}
 
		private EFloat m_Plane_price_coefficient = 0;
		public float plane_price_coefficient {
		    get { return m_Plane_price_coefficient; }
		}
 
		private EInt m_Can_buy_plane_level = 0;
		public int can_buy_plane_level {
		    get { return m_Can_buy_plane_level; }
		}
 
		private EInt m_Price_Diamond = 0;
		public int price_Diamond {
		    get { return m_Price_Diamond; }
		}
 
		public TDFishPrice()
		{
		}
 
		public void Reset()
		{
		}
 
		/// <summary>
		/// Each case must use the reader call for its field's type: ReadInt for slots 0, 3, 6 and
		/// 7, ReadFloat for slots 1 and 5, and ReadString for slots 2 and 4. Slots outside 0–7 are
		/// ignored, and absent columns leave 0 or null.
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
						m_SpeedRate = dataR.ReadFloat();
					break;
						case 2:
						m_Profit_per_circle = dataR.ReadString();
					break;
						case 3:
						m_Merge_exp = dataR.ReadInt();
					break;
						case 4:
						m_Plane_price = dataR.ReadString();
					break;
						case 5:
						m_Plane_price_coefficient = dataR.ReadFloat();
					break;
						case 6:
						m_Can_buy_plane_level = dataR.ReadInt();
					break;
						case 7:
						m_Price_Diamond = dataR.ReadInt();
					break;
					default:
					break;
				}
			}
		}
		/// <summary>
		/// The eight headers map to slots 0–7, which must stay aligned with ReadRow.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
			System.Collections.Generic.Dictionary<string, int> indexFromFieldName = new System.Collections.Generic.Dictionary<string, int>(8);
					indexFromFieldName.Add("Plane_level", 0);
					indexFromFieldName.Add("SpeedRate", 1);
					indexFromFieldName.Add("Profit_per_circle", 2);
					indexFromFieldName.Add("Merge_exp", 3);
					indexFromFieldName.Add("Plane_price", 4);
					indexFromFieldName.Add("Plane_price_coefficient", 5);
					indexFromFieldName.Add("Can_buy_plane_level", 6);
					indexFromFieldName.Add("Price_Diamond", 7);
			return indexFromFieldName;
		}
	}
}
