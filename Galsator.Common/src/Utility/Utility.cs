/*
 * Adapts plain Action callbacks to the REST layer's authentication-failure and bad-request handler
 * interfaces. The interface methods only run the action. The public overloads that take a message
 * first show it through Global.ShowError and then run the action.
 */
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using System;
using Galsator.Common.Rest.Service;
using log4net;

namespace Galsator.Common.Utility
{
    public class AuthenticationFailureHandler : IAuthenticationFailureHandler
    {
        private Action handlerAction;

        public AuthenticationFailureHandler(Action handlerAction)
        {
            this.handlerAction = handlerAction;
        }

        /// <summary>
        /// Called without a message, so nothing is shown before the action runs.
        /// </summary>
        void IAuthenticationFailureHandler.HandleAuthenticationFailure()
        {
            handlerAction.Invoke();
        }

        public void HandleAuthenticationFailure(string message)
        {
            Global.ShowError(message);
            handlerAction.Invoke();
        }
    }

    public class BadRequestExceptionHandler : IBadRequestExceptionHandler
    {
        private Action handler;

        void IBadRequestExceptionHandler.handleBadRequestException()
        {
            handler.Invoke();
        }

        public BadRequestExceptionHandler(Action handler)
        {
            this.handler = handler;
        }

        public void handleBadRequestException(string message)
        {
            Global.ShowError(message);
            handler.Invoke();
        }
    }
}
