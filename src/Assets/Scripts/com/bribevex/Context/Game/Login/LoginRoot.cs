/*
 * Unity component that, in Awake, creates the login module's LoginContext with itself as the
 * context's view.
 */
namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 登录模块的ContextRoot
    /// </summary>
    public class LoginRoot : ContextRoot<LoginRoot, LoginContext>
    {
        /// <summary>
        /// 组件被初始化时调用的方法
        /// </summary>
        private void Awake()
        {
            Context = new LoginContext(this);
        }
    }
}
