// Stand-in for EZCameraShake: each shake keeps the state the game gives it; the camera is not moved.
using UnityEngine;

namespace EZCameraShake
{
	public class CameraShakeInstance
	{
		public bool DeleteOnInactive { get; set; }
		public float ScaleMagnitude { get; set; }
		public float ScaleRoughness { get; set; }
		public Vector3 PositionInfluence { get; set; }
		public Vector3 RotationInfluence { get; set; }

		internal float m_Magnitude, m_Roughness, m_FadeIn, m_FadeOut;
		internal bool m_FadingOut;

		internal CameraShakeInstance(float magnitude, float roughness, float fadeIn, float fadeOut)
		{
			m_Magnitude = magnitude;
			m_Roughness = roughness;
			m_FadeIn = fadeIn;
			m_FadeOut = fadeOut;
			ScaleMagnitude = 1f;
			ScaleRoughness = 1f;
			DeleteOnInactive = true;
		}

		public void StartFadeIn(float fadeInTime) { m_FadeIn = fadeInTime; m_FadingOut = false; }
		public void StartFadeOut(float fadeOutTime) { m_FadeOut = fadeOutTime; m_FadingOut = true; }
	}

	public class CameraShaker : MonoBehaviour
	{
		public static CameraShaker Instance;

		public Vector3 DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
		public Vector3 DefaultRotInfluence = new Vector3(1f, 1f, 1f);

		void Awake() { Instance = this; }

		// A sustained shake: fades in and lasts until StartFadeOut.
		public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
		{
			// The shake is returned without being kept or updated by this shaker, whereas
			// EZCameraShake's CameraShaker tracks and updates each shake it starts.
			CameraShakeInstance s = new CameraShakeInstance(magnitude, roughness, fadeInTime, 0f);
			s.PositionInfluence = DefaultPosInfluence;
			s.RotationInfluence = DefaultRotInfluence;
			return s;
		}

		// A single shake: fades in, then straight out.
		public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
		{
			CameraShakeInstance s = StartShake(magnitude, roughness, fadeInTime);
			s.StartFadeOut(fadeOutTime);
			return s;
		}
	}
}
