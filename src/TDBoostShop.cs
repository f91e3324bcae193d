/*
 * Holds one row of the boost shop table as the integers boost_id, time_hour and diamond_price.
 * ReadRow fills them from a Qarth data stream, and GetFieldHeadIndex supplies the
 * header-name-to-code pairs its switch uses.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
    using Qarth;
    public class TDBoostShop
    {
        private EInt m_Boost_id = 0;
        private EInt m_Time_hour = 0;
        private EInt m_Diamond_price = 0;
        public TDBoostShop() { }

        public void Reset()
        {
        }

        public int boost_id
        {
            get
            {
                return m_Boost_id;
            }
        }

        public int time_hour
        {
            get
            {
                return m_Time_hour;
            }
        }

        public int diamond_price
        {
            get
            {
                return m_Diamond_price;
            }
        }

        public void ReadRow(Qarth.DataStreamReader dataR, int[] filedIndex)
        {
            while (true)
            {
                int i = dataR.MoreFieldOnRow();
                // MoreFieldOnRow returns -1 once the row has no more fields, which ends the loop;
                // a field whose code never appears keeps its initial 0, since Reset does nothing.
                if (-1 == i)
                    break;
                // Codes 0 to 2 match GetFieldHeadIndex; for example, filedIndex[0] equal to 2
                // reads the first column as the diamond price.
                switch (filedIndex[i])
                {
                    case 0:
                        m_Boost_id = dataR.ReadInt();
                        break;
                    case 1:
                        m_Time_hour = dataR.ReadInt();
                        break;
                    case 2:
                        m_Diamond_price = dataR.ReadInt();
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> heads = new Dictionary<string, int>(3);
            heads.Add("Boost_id", 0);
            heads.Add("Time_hour", 1);
            heads.Add("Diamond_price", 2);

            return heads;
        }
    }
}
