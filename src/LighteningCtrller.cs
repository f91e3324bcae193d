using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Lightning effect on the water; EffectControl only switches its object on and off.
	/// </summary>
	public class LighteningCtrller : MonoBehaviour
	{
	}
}
