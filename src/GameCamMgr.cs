/*
 * Drives the gameplay camera found in this object's children: it follows a target, shakes and
 * zooms. OnSingletonInit caches the camera, the shaker and the starting orthographic size that
 * SmoothCam scales. StartShakeCam and StopShakeCam reuse one persistent shake instance, while
 * ShakeExtraOnce adds independent one-off shakes.
 */
using Qarth;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using EZCameraShake;

namespace SydaTia.Game
{
	public class GameCamMgr : TMonoSingleton<GameCamMgr>
	{
		public Camera gameplayCamera
		{
			get { return m_Cam; }
		}
		[SerializeField]
		private Transform m_TrsCamTarget;
		[SerializeField]
		private Vector3 m_Offset = new Vector3(0, 0.5f, -2);
		[SerializeField]
		private float m_SmoothSpeed = 100;
		private bool m_OpenFollow;

		private Camera m_Cam;
		private CameraShaker m_Shaker;
		[SerializeField]
		private Vector3 m_ShakeCamParams = new Vector3(2,15,0.1f);
		private CameraShakeInstance m_ShakeInstance;

		private float m_BaseSize;

		public Vector3 camPosition
		{
			get
			{
				return this.transform.position;
			}
			set
			{
				this.transform.position = value;
			}
		}

		public override void OnSingletonInit()
		{
			m_Cam = GetComponentInChildren<Camera>();
			m_Shaker = GetComponentInChildren<CameraShaker>();
			// Base size against which every SmoothCam rate is measured.
			m_BaseSize = m_Cam.orthographicSize;
			Log.i("InitCameraMgr");
		}
		public void SetFollowState(bool state)
		{
			m_OpenFollow = state;
		}

		protected void LateUpdate()
		{
			if (m_TrsCamTarget != null && m_OpenFollow)
			{
				// Lerp clamps t at 1. With speed 100 and a 0.016 s frame (t = 1.6), the camera
				// snaps to target + offset every frame; smaller speeds make it trail.
				this.transform.position = Vector3.Lerp(this.transform.position, m_TrsCamTarget.position + m_Offset, m_SmoothSpeed * Time.deltaTime);
			}
		}

		protected void CleanCam()
		{
			m_ShakeInstance.DeleteOnInactive = true;
			m_ShakeInstance = null;
		}

		public void AddCamTarget(Transform trsTarget)
		{
			m_TrsCamTarget = trsTarget;
		}
		/// <summary>
		/// start camera shaker
		/// </summary>
		/// <param name="magn">magnitude 震动大小</param>
		/// <param name="rough">roughness 震动频率</param>
		/// <param name="fadeInTime">衰减时间</param>
		public void StartShakeCam(float magn=0.1f, float rough = 5, float fadeInTime = 0.2f)
		{
			if (m_ShakeInstance == null)
			{
				m_ShakeInstance = CameraShaker.Instance.StartShake(magn, rough, fadeInTime);
				// Keeping the instance alive after it fades out lets later calls restart it
				// instead of creating another.
				m_ShakeInstance.DeleteOnInactive = false;
			}
			else
			{
				// On the reuse path, the new magnitude and roughness are set before the shake
				// fades back in.
				m_ShakeInstance.ScaleMagnitude = magn;
				m_ShakeInstance.ScaleRoughness = rough;
				m_ShakeInstance.StartFadeIn(fadeInTime);
			}
		}
		public void StopShakeCam(float fadeOutTime = 0.2f)
		{
			if (m_ShakeInstance != null)
			{
				m_ShakeInstance.StartFadeOut(fadeOutTime);
			}
		}

		public void SmoothCam(float sizeRate, float duration = 0.3f)
		{
			if (m_Cam != null)
			{
				// For example, base size 5 with rate 1.2 tweens to 6, and rate 1 returns to the
				// starting size.
				m_Cam.DOOrthoSize(m_BaseSize * sizeRate, duration);
			}
		}

		public void ShakeExtraOnce(float magn=0.1f, float rough = 5, float fadeTime =0.2f)
		{
			// The fade time is used for both fade-in and fade-out, and the influences are copied
			// from the shaker's defaults.
			var shakeInstance = CameraShaker.Instance.ShakeOnce(magn, rough, fadeTime, fadeTime);
			shakeInstance.PositionInfluence = m_Shaker.DefaultPosInfluence;
			shakeInstance.RotationInfluence = m_Shaker.DefaultRotInfluence;
		}
	}
}
