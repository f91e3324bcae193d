/*
 * Saved purchase and merge counts for each fish. lstFishes is the serialized list, and GetFishMap
 * builds an id lookup over it the first time it is called. AddBuy and AddMerge add new FishInfo
 * entries to both the list and the map, keeping the two in step. Price lookups fall back to the
 * price table for fish that were never recorded.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
	public class FishData : DataDirtyHandler 
	{
		public int maxLevel;

		public List<FishInfo> lstFishes;
		Dictionary<int,FishInfo> m_FishMap;

		public FishData() { }

		public Dictionary<int, FishInfo> GetFishMap()
		{
			// The map is built only once, so entries added straight to lstFishes after that won't
			// appear in it.
			if (m_FishMap == null)
			{
				m_FishMap = new Dictionary<int, FishInfo>();

				if (lstFishes == null)
				{
					lstFishes = new List<FishInfo>();
				}
				else
				{
					for (int i = 0; i < lstFishes.Count; i++)
					{
						// A duplicate id in the loaded list makes Dictionary.Add throw.
						m_FishMap.Add(lstFishes[i].id,lstFishes[i]);
					}
				}
			}
			return m_FishMap;
		}

		public void AddBuy(int id,int num = 1)
		{
			FishInfo info;
			GetFishMap().TryGetValue(id, out info);

			if (info != null)
			{
				info.AddBuynum(num);
			}
			else
			{
				info = new FishInfo();
				info.BuyNum = num;
				info.MergeNum = 0;
				info.id = id;
				lstFishes.Add(info);
				GetFishMap().Add(info.id, info);
			}
		}

		public int GetBuyNum(int id)
		{
			FishInfo info;
			GetFishMap().TryGetValue(id, out info);

			if (info != null)
			{
				return info.BuyNum;
			}
			return 0;
		}

		public bool AddMerge(int id)
		{
			FishInfo info;
			GetFishMap().TryGetValue(id, out info);

			if (info == null)
			{
				info = new FishInfo();
				info.BuyNum = 0;
				info.MergeNum = 1;
				info.id = id;
				lstFishes.Add(info);
				GetFishMap().Add(info.id, info);

				return true;
			}
			else
			{
				info.AddMergeNum();
			}
			// Returns true only on the fish's first merge, for example when MergeNum goes from 0
			// to 1 after some purchases.
			if (info.MergeNum == 1)
			{
				return true;
			}
			return false;
		}

		public BigInteger GetBuyPriceById(int id)
        {
			FishInfo info;
			GetFishMap().TryGetValue(id, out info);

			if (info == null)
			{
				var data = TDFishPriceTable.GetData(id);
				return new BigInteger(data.plane_price);
			}
			return info.GetBuyPrice();
        }
    }

}
