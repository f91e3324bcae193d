// Stand-in for Spine's Unity runtime (namespace Spine.Unity): components that drive an AnimationState with the frame clock; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public float timeScale = 1f;
		Spine.AnimationState m_State;

		public Spine.AnimationState AnimationState { get { return Spine.AnimationState.For(this, ref m_State); } }

		void Update()
		{
			if (m_State != null && ReferenceEquals(m_State.m_Owner, this)) m_State.Update(Time.deltaTime * timeScale);
		}
	}

	// A UI component in Spine; a MonoBehaviour here so a placeholder never becomes a raycast target over the play area.
	public class SkeletonGraphic : MonoBehaviour
	{
		Spine.AnimationState m_State;

		public Spine.AnimationState AnimationState { get { return Spine.AnimationState.For(this, ref m_State); } }

		void Update()
		{
			if (m_State != null && ReferenceEquals(m_State.m_Owner, this)) m_State.Update(Time.deltaTime);
		}
	}
}
