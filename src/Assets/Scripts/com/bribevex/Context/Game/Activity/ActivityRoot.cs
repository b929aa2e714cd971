/*
 * Unity component that creates its ActivityContext on Awake, passing itself as the context view.
 */
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Activity
{
    public class ActivityRoot : ContextRoot<ActivityRoot,ActivityContext>
    {
        void Awake()
        {
            Context = new ActivityContext(this);
        }
    }
}
