// Stand-in for StrangeIoC's Command (strange.extensions.command.impl), with the PascalCase binder properties of the game's customised copy.
using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace strange.extensions.command.impl
{
    /// <summary>Made new for each dispatch of a bound signal, injected with the context's bindings and the signal's values, then executed.</summary>
    public class Command : ICommand
    {
        /// <summary>The injection binder of the context whose command binder ran this command.</summary>
        public ICrossContextInjectionBinder InjectionBinder { get; set; }

        /// <summary>The command binder that ran this command.</summary>
        public ICommandBinder CommandBinder { get; set; }

        public bool retain { get; private set; }

        public bool cancelled { get; private set; }

        public bool failed { get; private set; }

        internal SignalCommandBinder Owner { get; set; }

        public virtual void Execute()
        {
        }

        public void Retain()
        {
            retain = true;
            if (Owner != null)
            {
                Owner.Keep(this);
            }
        }

        public void Release()
        {
            retain = false;
            if (Owner != null)
            {
                Owner.Drop(this);
            }
        }

        public void Fail()
        {
            failed = true;
            Release();
        }

        public void Cancel()
        {
            cancelled = true;
            Release();
        }
    }
}
