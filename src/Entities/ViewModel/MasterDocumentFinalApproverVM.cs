namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterDocumentFinalApproverVM
    {
        public int Id { get; set; }
        public string DocumentType { get; set; }
        public string FinalApprover { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// No Id or EditingBy here, so neither comes from create input.
    /// </summary>
    public class CreateMasterDocumentFinalApproverVM
    {
        public string DocumentType { get; set; }
        public string FinalApprover { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Has no EditingBy, so edit input can't set it.
    /// </summary>
    public class EditMasterDocumentFinalApproverVM
    {
        public int Id { get; set; }
        public string DocumentType { get; set; }
        public string FinalApprover { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
