/*
 * Immutable outcome of a command handler. The private constructor means instances come only from
 * Ok, Error and NotFound.
 */
namespace Ixdalin.Intrusion.Sdk.Integration.Models
{
    public sealed class CommandHandlerResult
    {
        private CommandHandlerResult(bool success, string message = null, int errorCode = 0)
        {
            Success = success;
            Message = message;
            ErrorCode = errorCode;
        }

        public bool Success { get; }

        public string Message { get; }

        public int ErrorCode { get; }

        /// <summary>
        /// True for NotFound results, and also for Error when it is called with errorCode 404.
        /// </summary>
        public bool IsNotFound => ErrorCode == 404;

        /// <summary>
        /// A property that builds a new instance on each read.
        /// </summary>
        public static CommandHandlerResult Ok => new CommandHandlerResult(true);

        public static CommandHandlerResult Error(string message, int errorCode = 400) =>
            new CommandHandlerResult(false, message, errorCode);

        public static CommandHandlerResult NotFound(string message) => new CommandHandlerResult(false, message, 404);
    }
}
