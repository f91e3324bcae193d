/*
 * Builds the start-up sequence by appending four nodes: environment setup, table loading, module
 * initialisation, then login.
 */
namespace SydaTia.Game
{
    using Qarth;

    public class StartProcessModule : AbstractStartProcess
    {
        public StartProcessModule() { }

        protected override void InitExechuteContainer()
        {
            Append(new InitEnvironmentNode());
            Append(new LoadTableNode());
            Append(new InitModuleNode());
            Append(new LoginNode());
        }
    }
}
