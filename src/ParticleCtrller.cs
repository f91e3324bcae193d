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
			m_MaxTime = 0;
			foreach (var ps in GetComponentsInChildren<ParticleSystem>())
			{
				float length = GetLength(ps);
				if (length < 0)
				{
					m_MaxTime = -1;
					break;
				}
				m_MaxTime = Mathf.Max(m_MaxTime, length);
			}
			foreach (var ps in GetComponentsInChildren<ParticleSystem>())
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

		// -1 for a looping system, as EffectControl measures it.
		private float GetLength(ParticleSystem ps)
		{
			if (!ps.emission.enabled)
				return 0;
			if (ps.main.loop)
				return -1;
			if (ps.emission.rateOverDistanceMultiplier <= 0)
				return ps.main.startDelayMultiplier + ps.main.startLifetimeMultiplier;
			return ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
		}
	}
}
