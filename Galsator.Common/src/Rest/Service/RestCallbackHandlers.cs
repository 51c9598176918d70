namespace Galsator.Common.Rest.Service
{
    /// <summary>
    /// Callbacks that the REST service runs when a request fails with the matching status.
    /// </summary>
    public interface IAuthenticationFailureHandler
    {
        void HandleAuthenticationFailure();
    }

    public interface IBadRequestExceptionHandler
    {
        void handleBadRequestException();
    }

    public interface IForbiddenExceptionHandler
    {
        void HandleForbiddenException();
    }

    public interface IMethodNotAllowedHandler
    {
        void HandleMethodNotAllowed();
    }

    public interface INotFoundHandler
    {
        void handleNotFoundException();
    }

    public interface IServiceUnavailableHandler
    {
        void HandleServiceUnavailable();
    }
}
