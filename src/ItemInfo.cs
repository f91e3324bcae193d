/*
 * Data record for one item slot, holding ID, ShowID and isStage.
 */
namespace SydaTia.Game
{
	public class ItemInfo : Qarth.DataDirtyHandler 
	{
		public int ID;
        public int ShowID;

		public bool isStage;

		public ItemInfo() { }
    }
}
