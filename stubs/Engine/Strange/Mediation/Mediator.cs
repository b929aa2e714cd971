// Stand-in for StrangeIoC's Mediator (strange.extensions.mediation.impl): the MonoBehaviour added beside a registered view.
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    /// <summary>
    /// StrangeIoC's Mediator also gets an injected contextView member; this one has none.
    /// </summary>
    public class Mediator : MonoBehaviour, IMediator
    {
        public virtual void PreRegister()
        {
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
