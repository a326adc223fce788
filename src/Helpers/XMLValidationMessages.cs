namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// XML Validation Constants
    /// </summary>
    public static class XMLValidationMessages
    {
        /// <summary>
        /// Validation for XML Date before uploading will get break.
        /// </summary>
        public const string EarlierDateXMLUpload = "Cannot upload xml file with the date earlier than : ";

        /// <summary>
        /// Validation for If Error present in SY_PRDAT key.
        /// </summary>
        public const string ProcessingXML = "Error while processing SY_PRDAT in xml file.";

        /// <summary>
        /// Validation for Locking the file in xml contains dangerous lubricant
        /// </summary>
        public const string LockingXMLFile = "Cannot upload XML file contains dangerous lubricant, do change and re-upload.";
    }
}
