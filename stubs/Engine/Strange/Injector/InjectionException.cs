// Stand-in for StrangeIoC's InjectionException (strange.extensions.injector.impl): raised for a missing or impossible binding.
using System;

namespace strange.extensions.injector.impl
{
    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message)
        {
        }
    }
}
