/*
 * Turns a caller's Action into the REST layer's not-found handler; the public overload shows the
 * message before running the action.
 */
using System;
using Galsator.Common.Rest.Service;
using Galsator.Common.Helpers;

namespace Galsator.Common.Utility 
{
    public class NotFoundExceptionHandler : INotFoundHandler
    {
        private Action handler;

        /// <summary>
        /// Explicit implementation: callers must hold an INotFoundHandler reference to reach it.
        /// </summary>
        void INotFoundHandler.handleNotFoundException()
        {
            this.handler.Invoke();
        }

        public NotFoundExceptionHandler(Action handler) 
        {
            this.handler = handler;
        }

        public void handleNotFoundException(String message)
        {
            Global.ShowError(message);
            this.handler.Invoke();
        }
    }
}
