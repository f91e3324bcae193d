/*
 * Overlay that clips around a region: open args are the region Transform, a radius and a spacing,
 * all passed to the child UIClipImage.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class UIClipPanel : AbstractPanel
	{
		private UIClipImage m_ClipImage;

		protected override void OnUIInit()
		{
			base.OnUIInit();

			m_ClipImage = GetComponentInChildren<UIClipImage>();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			Transform regionTrans = (Transform)args[0];
			// Args are unboxed directly, so a boxed int radius throws InvalidCastException.
			float radius = (float)args[1];
			Vector3 space = (Vector3)args[2];
			RectTransform rectTrans = regionTrans.GetComponent<RectTransform>();
			m_ClipImage.ShowClip(rectTrans, radius, space);
		}
	}
}
