/*
 * A MonoBehaviour root that creates the MainLogicContext in Unity's Awake and passes itself as the
 * context's view.
 */
namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 主逻辑模块的ContextRoot
    /// </summary>
    public class MainLogicRoot : ContextRoot<MainLogicRoot, MainLogicContext>
    {
        /// <summary>
        /// 组件被初始化时调用的方法
        /// </summary>
        private void Awake()
        {
            Context = new MainLogicContext(this);
        }
    }
}
