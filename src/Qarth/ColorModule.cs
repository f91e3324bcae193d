using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Holds the CustomColorConfig palette (archive, effect and UI colours), loaded by name at Init.
	/// </summary>
	public class ColorModule : TSingleton<ColorModule>
	{
		private CustomColorConfig m_Config;

		public void Init()
		{
			m_Config = Resources.Load<CustomColorConfig>("CustomColorConfig");
			Log.i("ColorModule: palette " + (m_Config == null ? "not found" : "loaded"));
		}
	}
}
