using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Water noise texture effect; nothing calls into it.
	/// </summary>
	public class FbmTextureTest : MonoBehaviour
	{
	}
}
