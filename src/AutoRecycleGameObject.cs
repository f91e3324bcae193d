/*
 * Sends its GameObject back to GameObjectPoolMgr m_DelayTime seconds after each enable, through a
 * scaled Timer.S.Post2Scale callback. Disabling, the tick itself, or setting delayTime cancels the
 * tracked timer first.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class AutoRecycleGameObject : MonoBehaviour 
	{
		[SerializeField]
		private float m_DelayTime = 1;

		/// <summary>
		/// -1 marks that no timer is pending, and only positive ids are ever cancelled.
		/// </summary>
		private int m_Timer = -1;

		public float delayTime {
			get {
				return m_DelayTime;
			}
			set {
				m_DelayTime = value;
				StartTimer();
			}
		}

		private void OnEnable()
		{
			StartTimer();
		}

		private void StartTimer()
		{
			if( m_Timer > 0 )
			{
				CancelTimer();
			}
			m_Timer = Timer.S.Post2Scale(this.OnTimerTick, m_DelayTime);
		}

		private void OnTimerTick(int tick)
		{
			CancelTimer();

			GameObjectPoolMgr.S.Recycle(this.gameObject);
		}

		private void OnDisable()
		{
			CancelTimer();
		}

		private void CancelTimer()
		{
			if (MonoSingleton.isApplicationQuit)
				return;

			if (m_Timer > 0)
			{
				Timer.S.Cancel(m_Timer);
				m_Timer = -1;
			}
		}
	}
}
