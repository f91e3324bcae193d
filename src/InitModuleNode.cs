/*
 * Start-up step that loads ad data, attaches the UI data, input, common resource and guide
 * components to GameMgr, then initialises the colour module and sign system and finishes at once.
 */
namespace SydaTia.Game
{
    using Qarth;
    public class InitModuleNode : ExecuteNode
    {
        public InitModuleNode() { }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            TSingleton<AdsMgr>.S.InitAllAdData();

            // Add Com
            GameMgr.S.AddCom<UIDataModule>();
            GameMgr.S.AddCom<InputModule>();
            GameMgr.S.AddCom<CommonResModule>();
            GameMgr.S.AddCom<GuideModule>();
            TSingleton<ColorModule>.S.Init();
            TSingleton<SignSystem>.S.InitSignSystem();
            isFinish = true;
        }
    }
}
