/*
 * Wires the UI layer together. A singleton signal manager holds one signal per UI action, and
 * UIContext maps each signal to a command and binds the message box views to their mediators.
 * UIRoot creates that context in Awake and keeps it alive across scene loads. The two abstract
 * base classes let mediators receive the UI model and the signal manager by injection, and let
 * views receive the signal manager.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Used only as the type argument of SignalMVCSContext in UIContext below.
    /// </summary>
    public class UIStartSignal : Signal
    {
    }

    /// <summary>
    /// Every signal is a readonly field created once with the singleton. UIContext binds its
    /// commands to these same instances, so dispatching a field here runs the command bound to it.
    /// </summary>
    public class UISignalManager : Singleton<UISignalManager>
    {        
        public readonly Signal<OpenUICommand.CommandParam> OpenUISignal = new Signal<OpenUICommand.CommandParam>();
        public readonly Signal<UIDefine.Name> BackOpenFormerUIsSignal = new Signal<UIDefine.Name>();
        public readonly Signal<UIDefine.Name> CloseUISignal = new Signal<UIDefine.Name>();
        public readonly Signal<UIDefine.Name> CloseUIAndPromptSignal = new Signal<UIDefine.Name>();
        public readonly Signal CloseAllUIBeforeChangeSceneSignal = new Signal();
        public readonly Signal<bool> ShowHideAllUISignal = new Signal<bool>();
        public readonly Signal<string> ShowPromptSignal = new Signal<string>();
        /// <summary>
        /// Carries a string and a Transform, and is bound to a command from the Game.UI namespace
        /// rather than this one.
        /// </summary>
        public readonly Signal<string, Transform> QiPaoSignal= new Signal<string, Transform>();
        public readonly Signal<OpenMessageBoxCommand.CommandParam> OpenMessageBoxSignal = new Signal<OpenMessageBoxCommand.CommandParam>();
        public readonly Signal ReturnToMainUISignal = new Signal();
        public readonly Signal<IUI3DActorController> ShowUI3DActorSignal = new Signal<IUI3DActorController>();
        public readonly Signal<IUI3DActorController> HideUI3DActorSignal = new Signal<IUI3DActorController>();
        /// <summary>
        /// The bool picks showing or hiding, and the sprite id picks the background. It is bound to
        /// ShowOrHideSceneBackgroundCommand.
        /// </summary>
        public readonly Signal<bool, SpriteId> ShowOrHideSceneBackgroundSignal = new Signal<bool, SpriteId>();
        public readonly Signal<AddExpPromptCommand.CommandParam> AddExpPromptSignal = new Signal<AddExpPromptCommand.CommandParam>();
        public readonly Signal<ZhanLiChangePromptCommand.CommandParam> ZhanLiChangePromptSignal = new Signal<ZhanLiChangePromptCommand.CommandParam>();
    }

    public class UIContext : SignalMVCSContext<UIStartSignal>
    {
        public UIContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            // Passes the singleton signal manager and model together with UIStartCommand. The
            // bindings that follow reference the same signal manager instance, so signals raised
            // through it reach these commands.
            MapBindings<UISignalManager, UIModel, UIStartCommand>(Singleton<UISignalManager>.Instance, Singleton<UIModel>.Instance);        
            // Each of the fifteen signals declared in UISignalManager is bound here to exactly one
            // command.
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.OpenUISignal).To<OpenUICommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.BackOpenFormerUIsSignal).To<BackOpenFormerUIsCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseUISignal).To<CloseUICommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseUIAndPromptSignal).To<CloseUIAndPromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseAllUIBeforeChangeSceneSignal).To<CloseAllUIBeforeChangeSceneCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowPromptSignal).To<ShowPromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowHideAllUISignal).To<ShowHideAllUICommand>();    
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.QiPaoSignal).To<Game.UI.QiPaoCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.OpenMessageBoxSignal).To<OpenMessageBoxCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ReturnToMainUISignal).To<ReturnToMainUICommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowUI3DActorSignal).To<ShowUI3DActorCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.HideUI3DActorSignal).To<HideUI3DActorCommand>();
              CommandBinder.Bind(Singleton<UISignalManager>.Instance.AddExpPromptSignal).To<AddExpPromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ZhanLiChangePromptSignal).To<ZhanLiChangePromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowOrHideSceneBackgroundSignal).To<ShowOrHideSceneBackgroundCommand>();
            // Each message box view type is paired with its own mediator type.
            BindUIView<MessageBoxUIView, MessageBoxUIMediator>();
            BindUIView<MessageBox1UIView, MessageBox1UIMediator>();
            BindUIView<MessageBox2UIView, MessageBox2UIMediator>();
            BindUIView<MessageBox3UIView, MessageBox3UIMediator>();
            BindUIView<MessageTextBoxUIView, MessageTextBoxUIMediator>();
            BindUIView<MessageBoxBuyUIView, MessageBoxBuyUIMediator>();
            BindUIView<MessageBoxConnectionUIView, MessageBoxConnectionUIMediator>();
        }
    }
    
    public class UIRoot : ContextRoot<UIRoot, UIContext>
    {
        /// <summary>
        /// The static instance is set before the context is built. DontDestroyOnLoad keeps this
        /// root, and with it the context, alive when scenes change.
        /// </summary>
        private void Awake()
        {
            s_Instance = this;
            Context = new UIContext(this);
            DontDestroyOnLoad(this);
        }
    }
    public abstract class UIBaseUIMediator : UIMediator
    {
        /// <summary>
        /// Filled by injection, so it is only usable after the mediator has been injected.
        /// </summary>
        [Inject]
        public UIModel Model { get; set; }
        [Inject]
        public UISignalManager SignalManager { get; set; }
    }    

    /// <summary>
    /// Views are injected with the signal manager only; the model is reachable only from mediators.
    /// </summary>
    public abstract class UIBaseUIView : UIView
    {
        [Inject]
        public UISignalManager SignalManager { get; set; }
    }
}
