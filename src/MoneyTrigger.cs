/*
 * Trigger that compares the saved coin total with a target amount on each OnCoinsAdd event. It
 * calls back false while the total is short and true once the target is reached, then drops the
 * callback and ignores later events until it is started again.
 */
namespace SydaTia.Game
{
    using Qarth;
    public class MoneyTrigger : ITrigger
    {
        private BigInteger m_TarMoney;
        protected System.Action<bool, ITrigger> m_Listener;

        public MoneyTrigger() { }

        public bool isReady
        {
            get
            {
                return DataClassHandler<GameData>.data.GetCoins() >= m_TarMoney;
            }
        }

        public void SetParam(object[] param)
        {
            // A null or empty array leaves the target unchanged, and only the first element is
            // used, converted through ToString, so "1500" or the number 1500 both set a target of
            // 1500.
            if (param != null && param.Length > 0)
            {
                m_TarMoney = new BigInteger(param[0].ToString());
            }
        }

        public void Start(System.Action<bool, ITrigger> l)
        {
            this.m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCoinsAdd, OnEventListerner);
        }

        public void Stop()
        {
            this.m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCoinsAdd, OnEventListerner);
        }

        private void OnEventListerner(int key, params object[] args)
        {
            if (this.m_Listener == null) return;
            if (this.isReady)
            {
                this.m_Listener(true, this);
                this.m_Listener = null;
            }
            else
            {
                this.m_Listener(false, this);
            }
        }
    }
}
