/*
 * Adds the table component in OnBegin, then each OnExecute copies its load flag into isFinish,
 * which keeps the step open until the tables finish loading.
 */
namespace SydaTia.Game
{
    using Qarth;

    public class LoadTableNode : ExecuteNode
    {
        private TableModule m_TableModule;

        public LoadTableNode() { }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            m_TableModule = GameMgr.S.AddCom<TableModule>();
        }

        public override void OnExecute()
        {
            isFinish = m_TableModule.isTableLoadFinish;
        }
    }
}
