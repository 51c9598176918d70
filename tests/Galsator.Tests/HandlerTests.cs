/*
 * Runs one theory over six REST error handlers. Handlers yields a pair of delegates for each
 * handler. One delegate calls the handler's parameterless method through its interface; the other
 * calls the overload that takes a message. Each delegate is handed the action the handler is built
 * with, so the test can count its runs and see which messages Dialogs recorded before and after
 * it.
 */
using System;
using System.Collections.Generic;
using Galsator.Common.Rest.Service;
using Galsator.Common.Utility;
using Xunit;

namespace Galsator.Tests
{
    public class HandlerTests
    {
        public static IEnumerable<object[]> Handlers()
        {
            // The cast picks the interface member, so the first delegate calls the parameterless
            // method as the interface exposes it.
            yield return Handler(a => ((IAuthenticationFailureHandler)new AuthenticationFailureHandler(a)).HandleAuthenticationFailure(),
                (a, m) => new AuthenticationFailureHandler(a).HandleAuthenticationFailure(m));
            yield return Handler(a => ((IBadRequestExceptionHandler)new BadRequestExceptionHandler(a)).handleBadRequestException(),
                (a, m) => new BadRequestExceptionHandler(a).handleBadRequestException(m));
            yield return Handler(a => ((IForbiddenExceptionHandler)new ForbiddenExceptionHandler(a)).HandleForbiddenException(),
                (a, m) => new ForbiddenExceptionHandler(a).HandleForbiddenException(m));
            yield return Handler(a => ((IMethodNotAllowedHandler)new MethodNotAllowedHandler(a)).HandleMethodNotAllowed(),
                (a, m) => new MethodNotAllowedHandler(a).HandleMethodNotAllowed(m));
            yield return Handler(a => ((INotFoundHandler)new NotFoundExceptionHandler(a)).handleNotFoundException(),
                (a, m) => new NotFoundExceptionHandler(a).handleNotFoundException(m));
            yield return Handler(a => ((IServiceUnavailableHandler)new ServiceUnavailableHandler(a)).HandleServiceUnavailable(),
                (a, m) => new ServiceUnavailableHandler(a).HandleServiceUnavailable(m));
        }

        /// <summary>
        /// Packs the two delegates as one row of theory arguments, in the order the test's
        /// parameters take them.
        /// </summary>
        private static object[] Handler(Action<Action> viaInterface, Action<Action, string> withMessage)
        {
            return new object[] { viaInterface, withMessage };
        }

        /// <summary>
        /// The interface call runs the action alone; the message overload shows the message,
        /// then runs the action.
        /// </summary>
        [Theory]
        [MemberData(nameof(Handlers))]
        public void RunsTheActionAndShowsTheMessageFirst(Action<Action> viaInterface, Action<Action, string> withMessage)
        {
            int runs = 0;
            // Through the interface no message appears, and the action runs exactly once.
            Assert.Empty(Dialogs.Run(() => viaInterface(() => runs++)));
            Assert.Equal(1, runs);

            List<string> shownBeforeAction = null;
            // The action reads Dialogs.Messages while it runs, so the captured list holds what had
            // been shown by then. This proves the message comes before the action.
            List<string> shown = Dialogs.Run(() => withMessage(() => shownBeforeAction = Dialogs.Messages(), "Session expired"));
            Assert.Equal(new[] { "Session expired" }, shownBeforeAction);
            Assert.Equal(new[] { "Session expired" }, shown);
        }
    }
}
