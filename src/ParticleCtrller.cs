using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// On a pooled effect: plays its particle systems when it comes alive and gives the object back to
	/// the pool when the longest one has ended (looping systems never end). SetMaxTimeUseless turns
	/// that off for callers that recycle the object themselves.
	/// </summary>
	public class ParticleCtrller : MonoBehaviour
	{
		private float m_MaxTime = -1;
		private float m_Timer = 0;
		private bool m_UseMaxTime = false;

		private void OnEnable()
		{
			var systems = GetComponentsInChildren<ParticleSystem>();
			m_MaxTime = 0;
			foreach (var ps in systems)
			{
				float length = EffectControl.S.ParticleSystemLength(ps);
				if (length < 0)
				{
					m_MaxTime = -1;
					break;
				}
				m_MaxTime = Mathf.Max(m_MaxTime, length);
			}
			foreach (var ps in systems)
			{
				ps.Play();
			}
			m_Timer = 0;
			m_UseMaxTime = m_MaxTime >= 0;
		}

		public void SetMaxTimeUseless()
		{
			m_UseMaxTime = false;
		}

		private void Update()
		{
			if (!m_UseMaxTime)
				return;

			m_Timer += Time.deltaTime;
			if (m_Timer >= m_MaxTime)
			{
				m_UseMaxTime = false;
				GameObjectPoolMgr.S.Recycle(gameObject);
			}
		}
	}
}
