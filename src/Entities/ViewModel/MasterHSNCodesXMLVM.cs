using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateMasterHSNCodesXMLVM
    {
        public string IndianCode { get; set; }
        public string GermanCode { get; set; }
        public string GST { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditMasterHSNCodesXMLVM : CreateMasterHSNCodesXMLVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class ViewMasterHSNCodesXMLVM : CreateMasterHSNCodesXMLVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkHSNCodesXMLVM : CreateMasterHSNCodesXMLVM
    {
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkHSNCodesXMLResponseVM
    {
        public List<BulkHSNCodesXMLVM> SuccessList { get; set; }
        public List<BulkHSNCodesXMLVM> FailedList { get; set; }
    }
}
