/*
 * Like RecordAlreadyExistException, RecoredNotExistsException stores HTTP 204 under the
 * "ErrorCode" key of Data in each of its three constructors, so the code never depends on which
 * constructor built it.
 */
using System;

namespace PeldaTec.WebApi.Exceptions
{
    public class RecoredNotExistsException:Exception
    {
        public RecoredNotExistsException()
        {
            this.Data.Add("ErrorCode", StatusCodes.Status204NoContent);
        }
        public RecoredNotExistsException(string message)
            : base(message)
        {
            this.Data.Add("ErrorCode", StatusCodes.Status204NoContent);
        }
        public RecoredNotExistsException(string message, Exception inner)
            : base(message, inner)
        {
            this.Data.Add("ErrorCode", StatusCodes.Status204NoContent);
        }
    }
}
