/*
 * Holds one row of the PlayerLevel table: seven columns, all EInt except level_up_reward, which is
 * EFloat. ReadRow copies each column the reader yields into the field for the slot that
 * GetFieldHeadIndex assigns. TDPlayerLevelTable keys rows by user_level and copies level_up_exp
 * into its level-to-exp lookup.
 */
using Qarth;

namespace SydaTia.Game
{
	public class TDPlayerLevel
	{
		private EInt m_User_level = 0;
		public int user_level {
		    get { return m_User_level; }
		}
 
		private EInt m_Level_up_exp = 0;
		public int level_up_exp {
		    get { return m_Level_up_exp; }
		}
 
		private EInt m_Max_plane = 0;
		public int max_plane {
		    get { return m_Max_plane; }
		}
 
		private EInt m_Max_plane_in_play = 0;
		public int max_plane_in_play {
		    get { return m_Max_plane_in_play; }
		}
 
		private EFloat m_Level_up_reward = 0;
		public float level_up_reward {
		    get { return m_Level_up_reward; }
		}
 
		private EInt m_Level_up_reward_units = 0;
		public int level_up_reward_units {
		    get { return m_Level_up_reward_units; }
		}
 
		private EInt m_Reward_diamond = 0;
		public int reward_diamond {
		    get { return m_Reward_diamond; }
		}
 
		public TDPlayerLevel()
		{
		}
 
		public void Reset()
		{
		}
 
		/// <summary>
		/// Slot 4 is the only one read with ReadFloat, matching its EFloat field. Slots outside 0–6
		/// are ignored, and missing columns leave their fields at 0.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int index = 0;
			while ( (index = dataR.MoreFieldOnRow ()) >= 0 )
			{
				switch (filedIndex[index]) 
				{
					case 0:
						m_User_level = dataR.ReadInt();
					break;
						case 1:
						m_Level_up_exp = dataR.ReadInt();
					break;
						case 2:
						m_Max_plane = dataR.ReadInt();
					break;
						case 3:
						m_Max_plane_in_play = dataR.ReadInt();
					break;
						case 4:
						m_Level_up_reward = dataR.ReadFloat();
					break;
						case 5:
						m_Level_up_reward_units = dataR.ReadInt();
					break;
						case 6:
						m_Reward_diamond = dataR.ReadInt();
					break;
					default:
					break;
				}
			}
		}
		/// <summary>
		/// The seven slot numbers must match ReadRow's case labels one for one.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
			System.Collections.Generic.Dictionary<string, int> indexFromFieldName = new System.Collections.Generic.Dictionary<string, int>(7);
					indexFromFieldName.Add("User_level", 0);
					indexFromFieldName.Add("Level_up_exp", 1);
					indexFromFieldName.Add("Max_plane", 2);
					indexFromFieldName.Add("Max_plane_in_play", 3);
					indexFromFieldName.Add("Level_up_reward", 4);
					indexFromFieldName.Add("Level_up_reward_units", 5);
					indexFromFieldName.Add("Reward_diamond", 6);
			return indexFromFieldName;
		}
	}
}
