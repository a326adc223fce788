/*
 * An exception whose three constructors each put HTTP 204 under the "ErrorCode" key of Data, so
 * readers of that key get 204 whether or not a message or inner exception was given.
 */
namespace PeldaTec.WebApi.Exceptions
{
    public class RecordAlreadyExistException : Exception
    {
        public RecordAlreadyExistException()
        {
            this.Data.Add("ErrorCode", StatusCodes.Status204NoContent);
        }
        public RecordAlreadyExistException(string message)
            : base(message)
        {
            this.Data.Add("ErrorCode", StatusCodes.Status204NoContent);
        }
        public RecordAlreadyExistException(string message, Exception inner)
            : base(message, inner)
        {
            this.Data.Add("ErrorCode", StatusCodes.Status204NoContent);
        }
    }
}
