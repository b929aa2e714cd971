/*
 * Root component of the broadcast module, which creates its context in Awake.
 */
namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 公告模块的ContextRoot
    /// </summary>
    public class GuangBoRoot : ContextRoot<GuangBoRoot, GuangBoContext>
    {
        private void Awake()
        {
            Context = new GuangBoContext(this);
        }
    }
}
