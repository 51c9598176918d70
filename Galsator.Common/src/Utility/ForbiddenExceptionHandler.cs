/*
 * Wraps a caller's Action as the REST layer's forbidden-response handler: the interface call only
 * runs the action, while the public overload first shows the message.
 */
using System;
using Galsator.Common.Rest.Service;
using Galsator.Common.Helpers;

namespace Galsator.Common.Utility 
{
    public class ForbiddenExceptionHandler : IForbiddenExceptionHandler 
    {
        private Action handlerAction;
        
        /// <summary>
        /// Explicit implementation, so it is reachable only through an IForbiddenExceptionHandler
        /// reference.
        /// </summary>
        void IForbiddenExceptionHandler.HandleForbiddenException()
        {
            this.handlerAction.Invoke();
        }

        public ForbiddenExceptionHandler(Action handlerAction)
        {
            this.handlerAction = handlerAction;
        }

        public void HandleForbiddenException(String message)
        {
            Global.ShowError(message);
            this.handlerAction.Invoke();
        }
    }
}
