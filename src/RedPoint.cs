/*
 * Shows or hides a dot image by calling a bool callback once at setup and again whenever either of
 * two events fires.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class RedPoint : MonoBehaviour
	{
		[SerializeField]
		Image m_RedPoint;

		int m_EnableEventID;
		int m_DisableEventID;

		RedPointChecker m_Checker;

		public delegate bool RedPointChecker();

		public void StartChecker<T>(T enableEvent, T disableEvent, RedPointChecker checker) where T : System.IConvertible
		{
			// Drops the listeners from any earlier call first, so calling StartChecker again does
			// not register the callback twice.
			UnRegisterEvent();

			if (m_RedPoint == null)
			{
				m_RedPoint = GetComponent<Image>();
			}

			m_EnableEventID = enableEvent.ToInt32(null);
			m_DisableEventID = disableEvent.ToInt32(null);
			m_Checker = checker;

			UpdateUI();

			EventSystem.S.Register(m_EnableEventID, OnEventCallback);
			EventSystem.S.Register(m_DisableEventID, OnEventCallback);
		}
		#region Unity Callback

		protected void OnDestroy()
		{
			UnRegisterEvent();
		}
		#endregion

		#region event handler
		void OnEventCallback(int key, params object[] args)
		{
			UpdateUI();
		}

		#endregion

		#region private

		void UnRegisterEvent()
		{
			// The IDs stay 0 until StartChecker runs, so this guard skips unregistering when the
			// view is destroyed before any setup.
			if (m_EnableEventID > 0)
			{
				EventSystem.S.UnRegister(m_EnableEventID, OnEventCallback);
			}

			if (m_DisableEventID > 0)
			{
				EventSystem.S.UnRegister(m_DisableEventID, OnEventCallback);
			}
		}

		void UpdateUI()
		{
			// With no checker, the dot stays hidden.
			if (m_Checker == null)
			{
				m_RedPoint.gameObject.SetActive(false);
				return;
			}
			
			m_RedPoint.gameObject.SetActive(m_Checker());
		}
		#endregion
	}
}
