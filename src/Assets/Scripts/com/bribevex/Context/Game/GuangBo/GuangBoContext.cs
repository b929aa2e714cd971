/*
 * Binds the broadcast module: the shared signal manager, model and start command through the base
 * MapBindings, plus the column signal.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 公告模块的Context
    /// </summary>
    public class GuangBoContext : SignalMVCSContext<GuangBoStartSignal>
    {
        public GuangBoContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            MapBindings<GuangBoSignalManager, GuangBoModel, GuangBoStartCommand>(
                Singleton<GuangBoSignalManager>.Instance, Singleton<GuangBoModel>.Instance);
            // Each dispatch of GuangBoColumnSignal runs a new GuangBoColumnCommand, which gets the
            // signal's string as Content.
            CommandBinder.Bind(Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal).To<GuangBoColumnCommand>();
        }
    }
}
