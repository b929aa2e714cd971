// Stand-in for the IFix (InjectFix) hot-patch runtime: the attributes the game marks its code with, and the
// wrapper manager that the generated code asks for a patch. No hot patch ships with the game, so no method is
// ever patched and the game's own code always runs.
using System;

namespace IFix
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public class HotfixAttribute : Attribute
    {
    }

    /// <summary>The patch lookup of the generated code: without a loaded patch nothing is patched.</summary>
    public static class WrappersManagerImpl
    {
        public static bool IsPatched(int id)
        {
            return false;
        }

        public static ILFixDynamicMethodWrapper GetPatch(int id)
        {
            throw new InvalidOperationException("IFix: no patch is loaded for method " + id);
        }
    }
}

namespace IFix.Core
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public class IDTagAttribute : Attribute
    {
        public IDTagAttribute(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
    }
}
