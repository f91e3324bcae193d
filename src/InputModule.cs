using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Input comes from EasyTouch and the UI event system, which the host feeds; nothing to set up here.
	/// </summary>
	public class InputModule : AbstractModule
	{
	}
}
