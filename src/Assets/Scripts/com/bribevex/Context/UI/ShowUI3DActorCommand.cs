/*
 * The two commands call Show or Hide on the injected 3D actor controller; a null controller makes
 * either a no-op.
 */
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 显示界面3D模型
    /// </summary>
    public class ShowUI3DActorCommand : UIBaseCommand
    {
        /// <summary>
        /// With a UI3DActorController, Show and Hide do nothing before InstantiateAsync has spawned
        /// an object, since SetActiveSilent ignores null.
        /// </summary>
        [Inject]
        public IUI3DActorController ActorController { get; set; }

        public override void Execute()
        {
            if (null != ActorController)
            {
                ActorController.Show();
            }
        }
    }

    /// <summary>
    /// 隐藏界面3D模型
    /// </summary>
    public class HideUI3DActorCommand : UIBaseCommand
    {
        [Inject]
        public IUI3DActorController ActorController { get; set; }

        public override void Execute()
        {
            if (null != ActorController)
            {
                ActorController.Hide();
            }
        }
    }
}
