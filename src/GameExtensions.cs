using System;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public static class GameExtensions
	{
		private static readonly DateTime m_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

		/// <summary>
		/// World point of the gameplay camera at the right edge of the screen, half way up, z 0.
		/// </summary>
		public static Vector3 GetScreenEdge()
		{
			Vector3 pos = GameCamMgr.S.gameplayCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f, 0));
			return new Vector3(pos.x, pos.y, 0);
		}

		public static Sprite FindSprite(ResLoader loader, string atlasName, string spriteName)
		{
			return loader.FindSprite(atlasName, spriteName);
		}

		/// <summary>
		/// Puts trs at the UI world point that shows the world point worldPos of worldCam.
		/// </summary>
		public static void ScreenPosition2UIPosition(Camera worldCam, Camera uiCam, Vector3 worldPos, Transform trs)
		{
			Vector2 uiPos = ScenePosition2UIPosition(worldCam, uiCam, worldPos, trs);
			trs.position = new Vector3(uiPos.x, uiPos.y, trs.position.z);
		}

		/// <summary>
		/// UI world point (uiCam) that shows the world point worldPos of worldCam.
		/// </summary>
		public static Vector2 ScenePosition2UIPosition(Camera worldCam, Camera uiCam, Vector3 worldPos, Transform trs)
		{
			Vector3 screenPos = worldCam.WorldToScreenPoint(worldPos);
			Vector3 uiPos = uiCam.ScreenToWorldPoint(screenPos);
			return new Vector2(uiPos.x, uiPos.y);
		}

		/// <summary>
		/// Milliseconds since 1970-01-01 on the local clock (GameplayMgr compares it with DateTime.Now).
		/// </summary>
		public static string GetTimeStamp()
		{
			return ((long)(DateTime.Now - m_Epoch).TotalMilliseconds).ToString();
		}

		/// <summary>
		/// Seconds from the stamp to now: negative while the stamp lies ahead.
		/// </summary>
		public static long GetSecFromTimestamps(string timeStamp)
		{
			return (long.Parse(GetTimeStamp()) - long.Parse(timeStamp)) / 1000;
		}

		public static string GetTimeStampAfterSec(string timeStamp, int sec)
		{
			return (long.Parse(timeStamp) + sec * 1000L).ToString();
		}
	}
}
