namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// Department names
    /// </summary>
    public static class Department
    {
        /// <summary>
        /// Finance department
        /// </summary>
        public const string Finance = "Finance & Accounts";
    }

}
