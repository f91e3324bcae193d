/*
 * Trigger that subscribes to OnTaskAdd and calls back on each event while started. Because isReady
 * always returns false, the callback only ever receives false and no event clears it.
 */
namespace SydaTia.Game
{
    using Qarth;

    public class TaskStartTrigger : ITrigger
    {
        private int m_NeedTaskId;
        protected System.Action<bool, ITrigger> m_Listener;

        public TaskStartTrigger() { }

        public bool isReady
        {
            get
            {
                return false;
            }
        }

        public void SetParam(object[] param)
        {
            // Expects at least one element holding integer text: an empty array throws
            // IndexOutOfRangeException, and text such as "abc" throws FormatException.
            m_NeedTaskId = int.Parse(param[0].ToString());
        }

        public void Start(System.Action<bool, ITrigger> l)
        {
            this.m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnTaskAdd, OnEventListerner);
        }

        public void Stop()
        {
            this.m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnTaskAdd, OnEventListerner);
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
