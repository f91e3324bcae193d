/*
 * Holds one row of an achievement table, an integer id and a process string. ReadRow fills the row
 * from a Qarth data stream using column codes that GetFieldHeadIndex pairs with header names.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
    using Qarth;
    public class TDAchievementType
    {
        private string m_Process;
        private EInt m_Id = 0;
        public TDAchievementType() { }

        public void Reset()
        {
        }

        public int id
        {
            get
            {
                return m_Id;
            }
        }

        public string process
        {
            get
            {
                return m_Process;
            }
        }

        public void ReadRow(Qarth.DataStreamReader dataR, int[] filedIndex)
        {
            while (true)
            {
                int i = dataR.MoreFieldOnRow();
                if (-1 == i)
                    break;
                // filedIndex turns the column position i into a code matching GetFieldHeadIndex,
                // so if filedIndex[2] is 1, the third column is read as a string into m_Process;
                // codes other than 0 and 1 trigger no read call.
                switch (filedIndex[i])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_Process = dataR.ReadString();
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> heads = new Dictionary<string, int>(2);
            heads.Add("Id", 0);
            heads.Add("Process", 1);

            return heads;
        }
    }
}
