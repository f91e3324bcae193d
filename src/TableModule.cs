/*
 * While the module wakes, thirteen table definitions are loaded in list order through
 * TableLoader.Load. Then the module raises the flag that isTableLoadFinish reports and logs the
 * count.
 */
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Loads every table the game reads, Qarth's own included, when the module is added.
	/// </summary>
	public class TableModule : AbstractModule
	{
		private bool m_IsTableLoadFinish = false;

		public bool isTableLoadFinish
		{
			get { return m_IsTableLoadFinish; }
		}

		protected override void OnComAwake()
		{
			TDTableMetaData[] tables = new TDTableMetaData[]
			{
				TDLanguageTable.metaData,
				TDPurchaseTable.metaData,
				TDGuideTable.metaData,
				TDGuideStepTable.metaData,
				TDFishTable.metaData,
				TDFishPriceTable.metaData,
				TDPlayerLevelTable.metaData,
				TDEquipTable.metaData,
				TDShopItemTable.metaData,
				TDSpinTable.metaData,
				TDTaskTable.metaData,
				TDBoostShopTable.metaData,
				TDFreeLevelUpTable.metaData,
			};
			for (int i = 0; i < tables.Length; i++)
			{
				TableLoader.Load(tables[i]);
			}
			// The flag is set only after the loop returns, so an exception from any load leaves it
			// false.
			m_IsTableLoadFinish = true;
			Log.i("TableModule: " + tables.Length + " tables loaded.");
		}
	}
}
