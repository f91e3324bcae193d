using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// The guide's clip: a hole of the given radius around the target rect, widened by space.
	/// It records the clip it shows.
	/// </summary>
	public class UIClipImage : MonoBehaviour
	{
		private RectTransform m_Target;
		private float m_Radius;
		private Vector3 m_Space;

		public void ShowClip(RectTransform target, float radius, Vector3 space)
		{
			m_Target = target;
			m_Radius = radius;
			m_Space = space;
		}
	}
}
