namespace Common.Helper
{
    /// <summary>
    /// The status codes that the answers carry.
    /// </summary>
    public static class StatusResponse
    {
        public const int Status200OK = StatusCodes.Status200OK;
        public const int Status204NoContent = StatusCodes.Status204NoContent;
        public const int Status400BadRequest = StatusCodes.Status400BadRequest;
        public const int Status424FailedDependency = StatusCodes.Status424FailedDependency;
    }
}
