/*
 * Implements a one-shot trigger on the OnCatch event that reports through a callback whether the
 * saved game data holds a positive last play time. Start pairs the callback with the subscription,
 * and Stop undoes both.
 */
namespace SydaTia.Game
{
    using Qarth;

    public class HasFishTrigger : ITrigger
    {
        protected System.Action<bool, ITrigger> m_Listener;

        public HasFishTrigger() { }

        public bool isReady
        {
            get
            {
                // Parses the saved string as a long on every read, so "0" gives false and any
                // positive number gives true; text that is not an integer makes long.Parse throw.
                return long.Parse(DataClassHandler<GameData>.data.lastPlayTimeString) > 0;
            }
        }

        public void SetParam(object[] param)
        {
            
        }

        public void Start(System.Action<bool, ITrigger> l)
        {
            this.m_Listener = l;
            // Readiness is not checked here, so a condition that is already met is only reported
            // on the next OnCatch event.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCatch, OnEventListerner);
        }

        public void Stop()
        {
            this.m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCatch, OnEventListerner);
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
