/*
 * Turns a caller's Action into the REST layer's method-not-allowed handler; the interface method
 * runs the action alone, the public overload shows an error message first.
 */
using System;
using Galsator.Common.Rest.Service;
using Galsator.Common.Helpers;

namespace Galsator.Common.Utility
{
    public class MethodNotAllowedHandler : IMethodNotAllowedHandler
    {
        private Action handlerAction;

        public MethodNotAllowedHandler(Action handlerAction) 
        {
            this.handlerAction = handlerAction;
        }

        /// <summary>
        /// Explicit implementation, callable only through an IMethodNotAllowedHandler reference.
        /// </summary>
        void IMethodNotAllowedHandler.HandleMethodNotAllowed() 
        {
            this.handlerAction.Invoke();
        }

        public void HandleMethodNotAllowed(String message) 
        {
            Global.ShowError(message);
            this.handlerAction.Invoke();
        }
    } 
}
