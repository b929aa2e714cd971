// Stand-in for IFix's generated patch wrapper: one entry point per patched signature that the game's generated
// code names. It is only reached through WrappersManagerImpl.GetPatch, which never hands one out (no patch ships).
using System;
using UnityEngine;

namespace IFix
{
    /// <summary>
    /// Every wrapper here throws InvalidOperationException and runs nothing. In IFix itself, the
    /// wrapper hands the call to its virtual machine, which runs the loaded patch.
    /// </summary>
    public class ILFixDynamicMethodWrapper
    {
        static Exception NotPatched()
        {
            return new InvalidOperationException("IFix: no patch is loaded");
        }

        public int __Gen_Wrap_65(object self) { throw NotPatched(); }
        public void __Gen_Wrap_66(object self, int line) { throw NotPatched(); }
        public int __Gen_Wrap_97(object self, int line) { throw NotPatched(); }
        public bool __Gen_Wrap_121(object self, int line) { throw NotPatched(); }
        public bool __Gen_Wrap_242(object self, int line, ref string value) { throw NotPatched(); }
        public void __Gen_Wrap_243(object self, int line, ref int value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_244(object self, int line, ref int value) { throw NotPatched(); }
        public void __Gen_Wrap_246(object self, int line, ref uint value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_247(object self, int line, ref uint value) { throw NotPatched(); }
        public void __Gen_Wrap_248(object self, int line, ref bool value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_249(object self, int line, ref bool value) { throw NotPatched(); }
        public void __Gen_Wrap_250(object self, int line, ref long value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_251(object self, int line, ref long value) { throw NotPatched(); }
        public void __Gen_Wrap_252(object self, int line, ref ulong value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_253(object self, int line, ref ulong value) { throw NotPatched(); }
        public void __Gen_Wrap_254(object self, int line, ref float value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_255(object self, int line, ref float value) { throw NotPatched(); }
        public void __Gen_Wrap_256(object self, int line, ref string value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_257(object self, int line, ref string value) { throw NotPatched(); }
        public void __Gen_Wrap_258(object self, int line, ref string[] value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_259(object self, int line, ref string[] value) { throw NotPatched(); }
        public void __Gen_Wrap_261(object self, int line, ref int[] value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_262(object self, int line, ref int[] value) { throw NotPatched(); }
        public void __Gen_Wrap_263(object self, int line, ref float[] value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_264(object self, int line, ref float[] value) { throw NotPatched(); }
        public void __Gen_Wrap_265(object self, int line, ref Vector2 value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_266(object self, int line, ref Vector2 value) { throw NotPatched(); }
        public void __Gen_Wrap_267(object self, int line, ref Vector3 value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_268(object self, int line, ref Vector3 value) { throw NotPatched(); }
        public void __Gen_Wrap_269(object self, int line, ref Vector4 value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_270(object self, int line, ref Vector4 value) { throw NotPatched(); }
        public void __Gen_Wrap_271(object self, int line, ref Color value) { throw NotPatched(); }
        public dynamic __Gen_Wrap_272(object self, int line, ref Color value) { throw NotPatched(); }
        public void __Gen_Wrap_273(object self, int line, ref double value) { throw NotPatched(); }
    }
}
