/*
 * Registers UI panel prefab entries with Qarth.UIDataTable in two stages. The static
 * RegisterStaticPanel sets the path prefixes and adds only the logo panel. OnComAwake sets the
 * prefixes again and adds every other panel. Each entry pairs a panel id from EngineUI, SDKUI or
 * UIID with a relative prefab path, and every group of entries comes after a SetABMode call.
 */
namespace SydaTia.Game
{
    using Qarth;

    /// <summary>
    /// UI数据其实可以前置，传统框架都是prefab管理，但做热更后不行，
    /// 只要app发布了，不管你有没有用，prefab必须放在包内
    /// 热更后只需要放prefab包就好了
    /// 这些专门用来管理界面的Prefab
    /// </summary>
    public class UIDataModule : AbstractModule
    {
        ///在游戏刚开始需要显示界面 （Logo，Loading），可能ABMgr还没初始化完成
        ///确保该方法能够被调用在ABMgr初始化之前
        public static void RegisterStaticPanel()
        {
            // 自动生成的代码 开始 Fix View
            InitUIPath();
            // Sets the mode to false before the logo entry, the same state RegisterAllPanel leaves
            // behind, so both registration paths end with the mode off.
            Qarth.UIDataTable.SetABMode(false);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.LogoPanel, null, "LogoPanel/LogoPanel", true, 0);
            // 自动生成的代码 结束
        }

        /// <summary>
        /// Calls InitUIPath again so the prefixes are set even when RegisterStaticPanel has not run
        /// before this component wakes.
        /// </summary>
        protected override void OnComAwake()
        {
            InitUIPath();
            RegisterAllPanel();
        }

        /// <summary>
        /// Both prefixes are the same format string with a {0} placeholder; the paths passed to
        /// AddPanelData, such as GamePanel/ShopPanel, are relative strings without this prefix.
        /// </summary>
        private static void InitUIPath()
        {
            PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
            Qarth.PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
        }

        // 自动生成的代码 开始 Register View
        private void RegisterAllPanel()
        {
            Qarth.UIDataTable.SetABMode(true);
            Qarth.UIDataTable.AddPanelData<Qarth.EngineUI>(Qarth.EngineUI.FloatMessagePanel, null, "Common/FloatMessagePanel", true, 1);
            Qarth.UIDataTable.AddPanelData<Qarth.EngineUI>(Qarth.EngineUI.MsgBoxPanel, null, "Common/MsgBoxPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<Qarth.EngineUI>(Qarth.EngineUI.MaskPanel, null, "Common/MaskPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<Qarth.EngineUI>(Qarth.EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition", true, 1);
            // AdDisplayer is the only entry here that passes false as the fourth argument, and the
            // next entry is the only one here whose path has no folder part.
            Qarth.UIDataTable.AddPanelData<Qarth.SDKUI>(Qarth.SDKUI.AdDisplayer, null, "Common/AdDisplayer", false, 1);
            Qarth.UIDataTable.AddPanelData<Qarth.SDKUI>(Qarth.SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true, 0);
            // Switches the mode back to false for the remaining entries and leaves it false when
            // the method returns.
            Qarth.UIDataTable.SetABMode(false);
            // The guide entries and TempGuidePanel pass 0 as the last argument, while every panel
            // from WorldUIPanel down passes 1.
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.UIClipPanel, null, "Guide/UIClipPanel", true, 0);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.GuideSpineHandPanel, null, "Guide/GuideSpineHandPanel", true, 0);
            Qarth.UIDataTable.AddPanelData<Qarth.EngineUI>(Qarth.EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, 0);
            Qarth.UIDataTable.AddPanelData<Qarth.EngineUI>(Qarth.EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, 0);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.GuideWordsPanel, null, "Guide/GuideWordsPanel", true, 0);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.TempGuidePanel, null, "GamePanel/TempGuidePanel", true, 0);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.WorldUIPanel, null, "GamePanel/WorldUIPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.AdConfirmPanel, null, "GamePanel/AdConfirmPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.LoadingPanel, null, "GamePanel/LoadingPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.OfflinePanel, null, "GamePanel/OfflinePanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.RatePanel, null, "GamePanel/RatePanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.SpinPanel, null, "GamePanel/SpinPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.RankPanel, null, "GamePanel/RankPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.GamingPanel, null, "GamePanel/GamingPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.TopPanel, null, "GamePanel/TopPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.AchievementPanel, null, "GamePanel/AchievementPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.ShopPanel, null, "GamePanel/ShopPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.IAPPanel, null, "GamePanel/IAPPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.PlayerInfoPanel, null, "GamePanel/PlayerInfoPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.RandomUpPanel, null, "GamePanel/RandomUpPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.PlayerUpLvPanel, null, "GamePanel/PlayerUpLvPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.FirstMergePanel, null, "GamePanel/FirstMergePanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.SpeedPanel, null, "GamePanel/SpeedPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.SpeedTipPanel, null, "GamePanel/SpeedTipPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.BounsPanel, null, "GamePanel/BounsPanel", true, 1);

            // Each UIID value used here must exist as a member of that enum for this to compile.
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.ExchangePanel, null, "GamePanel/ExchangePanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.SettingPanel, null, "GamePanel/SettingPanel", true, 1);
            Qarth.UIDataTable.AddPanelData<UIID>(UIID.SignPanel, null, "GamePanel/SignPanel", true, 1);
            // 自动生成的代码 结束
        }
    }
}
