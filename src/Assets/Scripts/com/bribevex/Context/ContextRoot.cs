/*
 * Base for a module's root component, which holds its StrangeIoC context. The curiously recurring
 * TRoot parameter gives every root type its own static Instance. Setting Context stores the value
 * both in the typed field and in ContextView's context, and the first root to do so becomes
 * Instance until it is destroyed.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace com.bribevex.Context
{
    /// <summary>
    /// 模块的根节点：持有模块的Context，第一个设置Context的实例就是Instance
    /// </summary>
    public class ContextRoot<TRoot, TContext> : ContextView
        where TRoot : ContextRoot<TRoot, TContext>
        where TContext : class, IContext
    {
        protected static TRoot s_Instance;

        private TContext _context;

        public static TRoot Instance
        {
            get { return s_Instance; }
        }

        public TContext Context
        {
            get { return _context; }
            set
            {
                _context = value;
                // Also assigns the base ContextView's context field, so the framework sees the
                // same context.
                context = value;
                // Later roots of the same type keep the first one as Instance.
                if (null == s_Instance)
                {
                    s_Instance = (TRoot)this;
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Only the current Instance clears the static, so destroying a second root leaves the
            // first one registered.
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
