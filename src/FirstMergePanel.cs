/*
 * Plays the reveal shown when a new fish level is unlocked. The level passed on open is saved as
 * the new maximum. Two copies of the previous level's icon bounce apart, shake under a flashing
 * light and slide back together. Then the new level's icon, its speed and earnings bars, and the
 * next level's icon are shown one after another. Control runs from OnPanelOpen through UpdateUI
 * and StartAnim, then StartCompleteAnim, then ShowOtherAnim. ShowOtherAnim reveals the close
 * button last.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
	public class FirstMergePanel : AbstractAnimPanel
	{
		[Header("Custom")]
		[SerializeField] private Button m_BtnClose;
		[SerializeField] private Image m_ImgCurrent;
		[SerializeField] private Text m_TxtCurrentName;
		[SerializeField] private Text m_TxtNext;
		[SerializeField] private Image m_ImgNext;
		[SerializeField] private Text m_TxtSpeed;
		[SerializeField] private Slider m_SldSpeed;
		[SerializeField] private Text m_TxtEarn;
		[SerializeField] private Slider m_SldEarning;
		private int m_CurrentIndex;
		private ResLoader m_Loader;
		/// <summary>
		/// Cycles from 1 to 4 to choose the light frame. It is not reset on open, so a new reveal
		/// starts from the frame where the last one stopped.
		/// </summary>
		private int m_LightIndex = 1;

		[SerializeField] private Image m_ImgLeft;
		[SerializeField] private Image m_ImgRight;
		[SerializeField] private Image m_ImgLight;
		[SerializeField] private GameObject m_GoMerge;
		[SerializeField] private GameObject m_GoMiddleUI;
		[SerializeField] private ParticleSystem[] m_PSFires;
		[SerializeField] private ParticleSystem m_PSFire_TOP;
		[SerializeField] private ParticleSystem m_PsMerge;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_Loader = ResLoader.Allocate("FirstMergePanel");
			m_BtnClose.onClick.AddListener(OnClickClose);
		}
		protected override void OnPanelOpen(params object[] args)
		{
			// With no level argument, the panel opens without playing any reveal.
			if (args == null || args.Length <= 0)
				return;
            TMonoSingleton<AudioMgr>.S.PlaySound("Unlock", false);
            m_CurrentIndex = (int)args[0];
			// Overwrites the stored maximum level with the opened index and marks the data dirty
			// so it is saved.
			GameData.data.fishData.maxLevel = m_CurrentIndex;
			GameData.data.fishData.SetDataDirty();

			// Everything starts hidden and is shown again by the animations that follow.
			m_BtnClose.gameObject.SetActive(false);
			m_GoMiddleUI.gameObject.SetActive(false);
			m_GoMerge.gameObject.SetActive(true);

			m_ImgLight.gameObject.SetActive(false);
			m_TxtCurrentName.gameObject.SetActive(false);
			m_ImgNext.gameObject.SetActive(false);
			m_TxtNext.gameObject.SetActive(false);
			m_TxtSpeed.gameObject.SetActive(false);
			m_SldSpeed.gameObject.SetActive(false);
			m_TxtEarn.gameObject.SetActive(false);
			m_SldEarning.gameObject.SetActive(false);

			// Both halves use the icon of the level below the one just unlocked, for example
			// fish4_400 when level 5 opens.
			m_ImgLeft.sprite = m_Loader.FindSprite("FishIconSpritesData", string.Format("fish{0}_400", (m_CurrentIndex-1)));
			m_ImgRight.sprite = m_ImgLeft.sprite;
			m_PSFire_TOP.Stop();

			UpdateUI();
			StartAnim();
		}

		void StartAnim()
		{
			m_ImgLeft.transform.localScale =Vector3.zero;
			m_ImgRight.transform.localScale = Vector3.zero;
			var time = 0.5f;
			m_ImgLeft.transform.DOScale(Vector3.one*0.6f, time).SetDelay(0.3f);
			m_ImgRight.transform.DOScale(Vector3.one*0.6f, time).SetDelay(0.3f);

			// Each icon moves 200 units outward in 0.25 s after a 0.4 s delay, shakes for 1.3 s,
			// then moves back in 0.2 s after a 0.1 s delay. Only the left sequence has OnComplete,
			// so the completion step runs once, about 2.25 s in.
			DOTween.Sequence()
				.Append(m_ImgLeft.transform.DOLocalMoveX(-200f, time / 2).SetDelay(0.4f).SetEase(Ease.InBounce))
				.Append(m_ImgLeft.transform.DOShakeRotation(1.3f, new Vector3(0f,0f,30f), 5,90f).OnStart(StartLightEffect))
				.Append(m_ImgLeft.transform.DOLocalMoveX(0f, 0.2f).SetDelay(0.1f))
				.OnComplete(StartCompleteAnim);

			DOTween.Sequence()
				.Append(m_ImgRight.transform.DOLocalMoveX(200f, time / 2).SetDelay(0.4f).SetEase(Ease.InBounce))
				.Append(m_ImgRight.transform.DOShakeRotation(1.3f, new Vector3(0f,0f,30f), 5,90f))
				.Append(m_ImgRight.transform.DOLocalMoveX(0f, 0.2f).SetDelay(0.1f));
		}
		//融合完成动画
		void StartCompleteAnim()
		{
			m_PsMerge.Play();
			m_GoMiddleUI.SetActive(true);
			m_GoMerge.SetActive(false);
			m_TxtCurrentName.gameObject.SetActive(false);
			m_ImgNext.gameObject.SetActive(false);
			for (int i = 0; i < m_PSFires.Length; i++) {
				m_PSFires[i].Play();
			}
			Timer.S.Post2Scale((index)=>{
				m_PSFire_TOP.Play();
			},0.4f);
			Anim.PlayUIShow(m_ImgCurrent.transform, 0.6f, 0.2f, 0).OnComplete(ShowOtherAnim);
		}
		//闪光动画
		void StartLightEffect()
		{
			
			m_ImgLight.gameObject.SetActive(true);
		
			// Asks for 32 calls of ChangeLightImage, 0.04 s apart, each given an index.
			Timer.S.Post2Scale(ChangeLightImage, 0.04f,32);
		}
		void ChangeLightImage(int index)
		{
			m_ImgLight.sprite = m_Loader.FindSprite("EffectSpritesData", string.Format("dian-{0}",this.m_LightIndex));
			m_LightIndex++;
			if(m_LightIndex>4)
				m_LightIndex=1;
			
			
			// The light is hidden when the index reaches 31.
			if(index == 31)
				m_ImgLight.gameObject.SetActive(false);
		}
		void ShowOtherAnim()
		{
			Anim.PlayUIShow(this.m_TxtCurrentName.transform, 1f, 0.2f, 0);
			Anim.PlayUIShow(this.m_ImgNext.transform, 0.3f, 0.2f, 0);
			Anim.PlayUIShow(this.m_TxtNext.transform, 1f, 0.2f, 0);
			// The rows appear staggered at delays of 0, 0.15, 0.3, 0.45 and 0.75 s. The close
			// button appears only after the earnings bar finishes.
			Anim.PlayUIShow(this.m_TxtSpeed.transform, 1f, 0.2f, 0f+0.15f);
			Anim.PlayUIShow(this.m_SldSpeed.transform, 1f, 0.2f, 0f+0.3f);
			Anim.PlayUIShow(this.m_TxtEarn.transform, 1f, 0.2f, 0f+0.15f+0.3f);
			Anim.PlayUIShow(this.m_SldEarning.transform, 1f, 0.2f, 0f+0.15f+0.3f+0.3f).OnComplete(()=>{
				Anim.PlayUIShow(this.m_BtnClose.transform, 1f, 0.2f);
			});

		}
		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();

			CloseSelfPanel();
		}
		public override BackKeyCodeResult OnBackKeyDown()
		{
			// The back key closes the panel at any time, even before the close button appears.
			this.HideSelfWithAnim();

			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}
		void OnClickClose()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress", false);
            this.HideSelfWithAnim();
		}

		void UpdateUI()
		{
			var data = TDFishTable.GetData(m_CurrentIndex);
			m_TxtCurrentName.text = TDLanguageTable.Get(data.plane_name);
			m_SldSpeed.value = data.speed;
			m_SldEarning.value = data.earnings;

			m_ImgCurrent.sprite = m_Loader.FindSprite("FishIconSpritesData", string.Format("fish{0}_400", m_CurrentIndex));

			// When the unlocked level is the table's last, there is no next icon, so it stays
			// hidden.
			if(m_CurrentIndex ==TDFishTable.count)
			{
				m_ImgNext.gameObject.SetActive(false);
			}
			else
			{
				m_ImgNext.sprite = m_Loader.FindSprite("FishIconSpritesData", string.Format("fish{0}_400", m_CurrentIndex+1));
			}
			m_ImgCurrent.SetNativeSize();
			m_ImgNext.SetNativeSize();
		}
	}
}
