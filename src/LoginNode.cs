/*
 * Start-up step that only logs its name and finishes on its first OnExecute.
 */
namespace SydaTia.Game
{
    using Qarth;

    public class LoginNode : ExecuteNode
    {
        public LoginNode() { }

        public override void OnExecute()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            isFinish = true;
        }
    }
}
