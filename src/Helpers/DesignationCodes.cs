namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// Designation Codes
    /// </summary>
    public static class DesignationCodes
    {
        /// <summary>
        /// AM - Area Manager
        /// </summary>
        public const string AM = "AM";
        /// <summary>
        /// BC -  Branch Coordinator
        /// </summary>
        public const string BC = "BC";
        /// <summary>
        /// BM - Branch Manager
        /// </summary>
        public const string BM = "BM";
        /// <summary>
        /// RM - Regional Manager
        /// </summary>
        public const string RM = "RM";
        /// <summary>
        /// MD - Managing Director
        /// </summary>
        public const string MD = "MD";
    }
}
