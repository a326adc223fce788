namespace PeldaTec.Entities.Common
{
    /// <summary>The two quotation types, which are also the order types of a quotation's lines.</summary>
    public enum QuotationType
    {
        PP,
        SD
    }

    public static class CommonVM
    {
        public enum ResponseFormat
        {
            Success = 200
        }

        /// <summary>The modules by the ids their mail templates are kept under (EnumList.ModuleEnum).</summary>
        public enum MailModule
        {
            Quotation = 1
        }

        public static class CommonMessage
        {
            public const string ErrorMsg = "Error is generated";
        }
    }
}
