/*
 * Supplies the REST layer with a service-unavailable handler built from a caller's Action; the
 * interface call only runs it, while the public overload shows the message first.
 */
using System;
using Galsator.Common.Rest.Service;
using Galsator.Common.Helpers;

namespace Galsator.Common.Utility
{
    public class ServiceUnavailableHandler : IServiceUnavailableHandler
    {
        private Action handlerAction;

        public ServiceUnavailableHandler(Action handlerAction) 
        {
            this.handlerAction = handlerAction;
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IServiceUnavailableHandler reference.
        /// </summary>
        void IServiceUnavailableHandler.HandleServiceUnavailable() 
        {
            this.handlerAction.Invoke();
        }

        public void HandleServiceUnavailable(String message)
        {
            Global.ShowError(message);
            this.handlerAction.Invoke();
        }   
    }
}
