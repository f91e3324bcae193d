namespace SydaTia.Game
{
	/// <summary>
	/// Game events. They share one EventSystem with Qarth's EngineEventID (1000+) and SDKEventID (2000+),
	/// so they stay below 1000, and above 0 because RedPoint never unregisters ids of 0 or below.
	/// </summary>
	public enum EventID
	{
		OnCoinsAdd = 1,
		OnGoldsAdd,
		OnGemAdd,
		OnGainExp,
		MoneyNotEnough,
		OnShowSpeedTip,
		OnSpeedChange,
		OnStage,
		OnMerge,
		OnBuyEquip,
		OnStageCountAdd,
		OnCatch,
		OnMiss,
		OnTaskAdd,
	}
}
