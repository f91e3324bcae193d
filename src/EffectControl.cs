/*
 * Plays pooled visual effects and controls water rendering quality and color. The effects are
 * particle bursts, water ripples, diamond pickup flights, and boat and fish splashes.
 * InitEffectControl must run first: it stores the loader, and Init loads each listed prefab into
 * GameObjectPoolMgr so that later Allocate calls find their pools. Each play method allocates from
 * a pool and parents and places the object. It then recycles the object from a tween or timer
 * callback, or hands it to a ParticleCtrller or to the caller. The water quality flag is shared by
 * SwitchQuality and SetQuality, seeded in Init from the refract renderer and saved to PlayerPrefs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// 特效/粒子、水效果
	/// </summary>
	public class EffectControl : TMonoSingleton<EffectControl>
	{
		/// <summary>
		/// Parent for effects placed by PlayParticleSystem and PlayWaterEffect.
		/// </summary>
		[SerializeField]
		private Transform m_EffectRoot;

		[SerializeField]
		private KnifeLine m_Knife;
		public KnifeLine Knife
		{
			get { return m_Knife; }
		}
		private ResLoader m_ResLoader;

		[SerializeField]
		private Renderer m_WaterRefractRender;
		[SerializeField]
		private Renderer m_Water2dRender;

		[SerializeField]
		private LighteningCtrller m_Lightning;
		[SerializeField]
		private FbmTextureTest m_WaterNoise;

		/// <summary>
		/// Current water quality flag, true when both water renderers are enabled. It is seeded in
		/// Init from the refract renderer, so the first SwitchQuality flips the scene's actual
		/// state.
		/// </summary>
		private bool m_WaterEffRendering;

		public void InitEffectControl(ResLoader loader)
		{
			Log.i("InitEffectControl.");
			// The loader must be stored before Init, which loads every prefab through it.
			m_ResLoader = loader;
			Init();
		}
		private void Init()
		{
			// Each prefab is loaded synchronously and registered under the same key that the play
			// methods later pass to Allocate.
			GameObject prefab = m_ResLoader.LoadSync("WaterEffect") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("WaterEffect", prefab, 30, 10);

			prefab = m_ResLoader.LoadSync("PS_Stars") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PS_Stars", prefab, 10, 2);

			prefab = m_ResLoader.LoadSync("Eff_DiamondGet") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Eff_DiamondGet", prefab, 20, 1);

			prefab = m_ResLoader.LoadSync("Eff_DiamondBigGet") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Eff_DiamondBigGet", prefab, 20, 1);

			prefab = m_ResLoader.LoadSync("PS_BossSplash") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PS_BossSplash", prefab, 10, 2);

			prefab = m_ResLoader.LoadSync("PS_Moving") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PS_Moving", prefab, 5, 1);

			prefab = m_ResLoader.LoadSync("WaterBub") as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool("WaterBub", prefab, 5, 1);

			prefab = m_ResLoader.LoadSync(Define.EFF_SCORE_COINS_ADD) as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool(Define.EFF_SCORE_COINS_ADD, prefab, 20, 15);

			prefab = m_ResLoader.LoadSync(Define.EFF_PUTFISH) as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool(Define.EFF_PUTFISH, prefab, 15, 3);

			prefab = m_ResLoader.LoadSync(Define.EFF_EXP_REWARD_TRAIL) as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool(Define.EFF_EXP_REWARD_TRAIL, prefab, 5, 3);

			prefab = m_ResLoader.LoadSync(Define.EFF_EXP_WON) as GameObject;
			TMonoSingleton<GameObjectPoolMgr>.S.AddPool(Define.EFF_EXP_WON, prefab, 5, 3);

			m_WaterEffRendering = m_WaterRefractRender.enabled;
		}
		protected void PlayParticleSystem(GameObject p, Vector3 position) {
			var ps = p.GetComponent<ParticleSystem>();
			// Clear drops particles left from the object's previous use in the pool, so the burst
			// restarts empty at the new position.
			ps.Clear();
			ps.transform.SetParent(m_EffectRoot);
			ps.transform.position = position;
			ps.Play();
		}
		public float ParticleSystemLength(ParticleSystem ps)
		{
			// Returns -1 for a looping system and 0 when emission is disabled. Otherwise it
			// returns start delay plus lifetime, or, when rate-over-distance is positive, start
			// delay plus the larger of duration and lifetime. Example: delay 0.2, lifetime 1.5,
			// duration 3 and rate-over-distance 0 give 1.7; with rate-over-distance 1 the result
			// is 3.2. A negative sum falls back to 0 through the comparison below.
			float duration = 0;
			var emission = ps.emission;
			if (emission.enabled)
			{
				if (ps.main.loop)
					return -1;
				float pDur = 0;
				if (emission.rateOverDistanceMultiplier <= 0)
				{
					pDur = ps.main.startDelayMultiplier + ps.main.startLifetimeMultiplier;
				}
				else
				{
					pDur = ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
				}
				if (pDur > duration)
					duration = pDur;
			}

			return duration;
		}
		public void SwitchQuality() {
			// Flips the shared flag, applies it to both water renderers, then saves 1 or 0 under
			// the quality key.
			m_WaterEffRendering = !m_WaterEffRendering;
			m_WaterRefractRender.enabled = m_WaterEffRendering;
			m_Water2dRender.enabled = m_WaterEffRendering;

			PlayerPrefs.SetInt(Define.QUALITY_SAVEKEY, m_WaterEffRendering ? 1 : 0);
		}
		public void SetQuality(bool quality)
		{
			// Same as SwitchQuality but with an explicit value; passing the current value still
			// rewrites the preference.
			m_WaterEffRendering = quality;
			m_WaterRefractRender.enabled = m_WaterEffRendering;
			m_Water2dRender.enabled = m_WaterEffRendering;

			PlayerPrefs.SetInt(Define.QUALITY_SAVEKEY, m_WaterEffRendering?1:0);
		}
		public void PlayWaterEffect(Vector3 pos, float duration = 0.5f)
		{
			// water bub
			GameObject psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("WaterBub");
			// The bubble particle plays at pos under the effect root, and the ripple sprites below
			// are animated separately.
			PlayParticleSystem(psObj, pos);
			// Two ripple sprites are used, the second starting 0.35 s after the first. With
			// duration 0.5, sprite 0 fades in over 0–0.5 s, fades out over 0.5–1.0 s and reaches
			// scale 1.1 at 1.0 s, when it is recycled. Sprite 1 follows the same curve from 0.35 s
			// to 1.35 s.
			for (int i = 0; i < 2; i++)
			{
				GameObject sprObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("WaterEffect");
				sprObj.transform.SetParent(m_EffectRoot);
				sprObj.transform.position = pos;
				sprObj.transform.localEulerAngles = new Vector3(0, 0, RandomHelper.Range(0, 360));
				sprObj.transform.localScale = Vector3.zero;

				// Killing tweens on the transform and renderer stops animations left from the
				// object's previous pooled use. Otherwise they could override the new animations
				// or recycle the object early.
				sprObj.transform.DOKill();

				var render = sprObj.GetComponent<SpriteRenderer>();
				render.DOKill();
				// Alpha is zeroed so the fade-in starts from invisible. The scale tween does the
				// recycling because its 2 × duration length matches fade-in plus fade-out.
				render.color = new Color(render.color.r, render.color.g, render.color.b, 0);
				render.DOFade(1, duration).OnComplete(() => {
					render.DOFade(0, duration);
				}).SetDelay(0.35f * i);
				sprObj.transform.DOScale(Vector3.one * 1.1f, duration * 2).OnComplete(() => {
					TMonoSingleton<GameObjectPoolMgr>.S.Recycle(sprObj);
				}).SetDelay(0.35f * i);
			}
		}

		/// <summary>
		/// 钻石获取特效
		/// </summary>
		/// <param name="trs">发出位置</param>
		/// <param name="src">起始坐标</param>
		/// <param name="des">目的地坐标</param>
		/// <param name="callback">回调处理</param>
		/// <param name="duration">特效时间</param>
		public void PlayGetDiamondEffect(Transform trs, Vector3 src, Vector3 des, Action callback = null, float duration = 0.6f)
		{
			var psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Eff_DiamondGet");
			// If the pool returns nothing, the callback still runs at once, so whatever waits on
			// it continues.
			if (psObj == null)
			{
				if (callback != null) callback();
				return;
			}
			psObj.AddMissingComponent<ParticleCtrller>().SetMaxTimeUseless();
			psObj.transform.SetParent(trs.parent);
			// src is passed with the gameplay and UI cameras to place the object. The later local
			// move toward des then happens in the parent's space.
			GameExtensions.ScreenPosition2UIPosition(TMonoSingleton<GameCamMgr>.S.gameplayCamera
				, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, src, psObj.transform);
			// Both tweens wait 1 s, then the object shrinks to half size while it moves to des
			// over duration.
			psObj.transform.DOScale(Vector3.one * 0.5f, duration).SetDelay(1);

			psObj.transform.DOLocalMove(des, duration, false)
						   .OnComplete(() => {
							   // The callback runs before the object returns to the pool.
							   if (callback != null) callback();
							   TMonoSingleton<GameObjectPoolMgr>.S.Recycle(psObj);
						   }).SetDelay(1);
		}

		/// <summary>
		/// 大的钻石获取特效
		/// </summary>
		/// <param name="trs">发出位置</param>
		/// <param name="src">起始坐标</param>
		/// <param name="des">目的地坐标</param>
		/// <param name="callback">回调处理</param>
		/// <param name="duration">特效时间</param>
		public void PlayGetDiamondBigEffect(Transform trs, Vector3 src, Vector3 des, Action callback = null, float duration = 0.6f)
		{
			var psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Eff_DiamondBigGet");
			if (psObj == null)
			{
				if (callback != null) callback();
				return;
			}
			psObj.transform.SetParent(trs.parent);
			// Unlike the small variant, src is used directly as a world position. Scale is reset
			// to one because a pooled object can keep the 0.5 scale from an earlier flight.
			psObj.transform.position = src;
			psObj.transform.localScale = Vector3.one;
			// Both tweens wait 0.5 s before shrinking and moving.
			psObj.transform.DOScale(Vector3.one * 0.5f, duration).SetDelay(0.5f);
			psObj.transform.DOLocalMove(des, duration, false)
						   .OnComplete(() => {
							   if (callback != null) callback();
							   TMonoSingleton<GameObjectPoolMgr>.S.Recycle(psObj);
						   }).SetDelay(0.5f);
		}

		/// <summary>
		/// 船升级喷水+白光
		/// </summary>
		/// <param name="parent">父物体</param>
		public void PlayBoatUpEffect(Transform parent, int lvlScale = 1)
		{
			var psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PS_Stars");
			psObj.transform.SetParent(parent);
			psObj.transform.localPosition = Vector3.zero;
			// Scale is 2 × lvlScale, so a level scale of 3 gives 6. The object is not recycled
			// here; it gets a ParticleCtrller, which is added only if absent.
			psObj.transform.localScale = Vector3.one * 2 * lvlScale;
			psObj.AddMissingComponent<ParticleCtrller>();
		}

		/// <summary>
		/// 船运行溅起水花
		/// </summary>
		/// <param name="parent">父物体</param>
		public ParticleCtrller PlayBoatMoveEffect(Transform parent, int lvlScale = 1)
		{
			var psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PS_Moving");
			psObj.transform.SetParent(parent);
			psObj.transform.localPosition = Vector3.zero;
			psObj.transform.localScale = Vector3.one * lvlScale;
			// The controller is returned, so the caller decides when the moving splash ends. Scale
			// equals lvlScale, 1 by default.
			return psObj.AddMissingComponent<ParticleCtrller>();
		}

		public void PlayBigFishEffect(Transform parent, Vector3 offset, int lvlScale = 1)
		{
			var psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PS_BossSplash");
			psObj.transform.SetParent(parent);
			// offset is local to parent, so the splash moves with the parent.
			psObj.transform.localPosition = offset;
			psObj.transform.localScale = Vector3.one * lvlScale;
			psObj.AddMissingComponent<ParticleCtrller>();
		}
		#region 道具特效
		//道具特效
		public void PlaySingleEff(string effName, Vector3 pos, Transform trsParent = null)
		{
			var psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(effName);
			// Without a parent, the pooled object keeps whatever parent it already had.
			if (trsParent != null) {
				psObj.transform.SetParent(trsParent);
			}
			psObj.transform.position = pos;
			var ps = psObj.GetComponent<ParticleSystem>();
			// The main-module duration is read here, and the object is recycled that many seconds
			// later through Timer.
			var psDuration = ps.main.duration;
			ps.Play();

			TMonoSingleton<Timer>.S.Post2Scale((value) =>
			{
				TMonoSingleton<GameObjectPoolMgr>.S.Recycle(psObj);
			}, psDuration);
		}

		public ParticleSystem GetPlayEff(string effName, Transform trsParent = null)
		{
			// The caller owns the returned system: it is neither positioned nor recycled here.
			var psObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(effName);
			if (trsParent != null)
			{
				psObj.transform.SetParent(trsParent);
			}
			var ps = psObj.GetComponent<ParticleSystem>();
			ps.Play();

			return ps;
		}
		#endregion

		public void ChangeWaterColor(int id, float duration = 0)
		{

		}
		public void ChangeWaterColor(Color color, float duration = 0)
		{
			// The target takes only the RGB of color and keeps the current material alpha.
			Color dstColor = new Color(color.r, color.g, color.b, m_WaterRefractRender.sharedMaterial.color.a);
			if (duration > 0)
			{
				// Reading material gives this renderer its own material instance. Any running
				// color tween is killed before the new one starts.
				m_WaterRefractRender.material.DOKill();
				m_WaterRefractRender.material.DOColor(dstColor, duration);
			}
			else
			{
				// With no duration, the given color is assigned immediately, alpha included.
				m_WaterRefractRender.material.color = color;
			}
		}

		public void ShowWaterNoise(bool state, float duration = 1)
		{
			if (state)
			{
				// Only the lightning object's active state follows state.
				m_Lightning.gameObject.SetActive(true);
			}
			else
			{
				m_Lightning.gameObject.SetActive(false);
			}
		}
		private void ShowLevelUpEft(int key, params System.Object[] param)
		{
		}
	}
}
