/*
 * Per-fish counters that mark themselves dirty when they change; the buy price is (BuyNum + 1) *
 * 100, so 2 purchases give 300.
 */
using Qarth;

namespace SydaTia.Game
{
	public class FishInfo : Qarth.DataDirtyHandler 
	{
		public int id;
		public int BuyNum;
		public int MergeNum;

		public FishInfo() { }

		public void AddBuynum(int i = 1)
        {
			BuyNum += i;
			SetDataDirty();
        }

		public void AddMergeNum()
        {
			MergeNum += 1;
			SetDataDirty();
        }

		public BigInteger GetBuyPrice()
        {
			return (BigInteger)((BuyNum + 1)*100);
        }
	}

}
