/*
 * A MonoBehaviour carrying only a private game-state flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class GameplayRoot : MonoBehaviour
	{
		private bool m_IsGame;
	}
}
