using DG.Tweening;
using UnityEngine;

namespace SydaTia.Game
{
	public static class Anim
	{
		/// <summary>
		/// Shows the object and grows it from 0 to scale over duration, after delay.
		/// </summary>
		public static Tweener PlayUIShow(Transform trs, float scale, float duration, float delay = 0)
		{
			trs.gameObject.SetActive(true);
			trs.localScale = Vector3.zero;
			return trs.DOScale(scale, duration).SetDelay(delay);
		}
	}
}
