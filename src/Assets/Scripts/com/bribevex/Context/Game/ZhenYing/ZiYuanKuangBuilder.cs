/*
 * Persistent Unity singleton whose Init method has an empty body.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.ZhenYing
{
    public class ZiYuanKuangBuilder : Common.UnitySingletonPersistent<ZiYuanKuangBuilder>
    {
        public void Init()
        {
        }
    }
}
