/*
 * The module hands GuideMgr five guide command types and six trigger types, all in OnComAwake,
 * which runs when the module is added as a component. It keeps no state and does nothing after
 * that.
 */
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Registers the game's guide commands and triggers so guide data can name them.
	/// </summary>
	public class GuideModule : AbstractModule
	{
		protected override void OnComAwake()
		{
			GuideMgr.S.RegisterGuideCommand(typeof(MergeCommand));
			GuideMgr.S.RegisterGuideCommand(typeof(StageCommand));
			GuideMgr.S.RegisterGuideCommand(typeof(ScreenTouchCommand));
			GuideMgr.S.RegisterGuideCommand(typeof(ScrollMoveCommand));
			GuideMgr.S.RegisterGuideCommand(typeof(FasterBoxCommand));

			GuideMgr.S.RegisterGuideTrigger(typeof(MoneyTrigger));
			GuideMgr.S.RegisterGuideTrigger(typeof(HasFishTrigger));
			GuideMgr.S.RegisterGuideTrigger(typeof(FirstUpgradeTrigger));
			GuideMgr.S.RegisterGuideTrigger(typeof(TaskStartTrigger));
			GuideMgr.S.RegisterGuideTrigger(typeof(BossCatchTrigger));
			GuideMgr.S.RegisterGuideTrigger(typeof(BossMissTrigger));
		}
	}
}
