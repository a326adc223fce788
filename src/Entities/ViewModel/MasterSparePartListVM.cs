using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateMasterSparePartListVM
    {
        public string PartNumber { get; set; }
        public string PartPrice { get; set; }
        public string SparePartPrice { get; set; }
        public string MaterialStatus { get; set; }
        public string MaterialGroup { get; set; }
        public string Currency { get; set; }
        public string ProductStatus { get; set; }
        public string SpareStatus { get; set; }
        public string Status2 { get; set; }
        public string Description { get; set; }
        public string PartNumber1 { get; set; }
        public string GrossWeight { get; set; }
        public string NetWeight { get; set; }
        public string EuroPrice { get; set; }
        public string Consideration { get; set; }
        public string ItemGroup { get; set; }
        public string SEWSAPHSNNew { get; set; }
        public string Revised { get; set; }
        public string FinalGst { get; set; }
        public string Source { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditMasterSparePartListVM : CreateMasterSparePartListVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class ViewMasterSparePartListVM : CreateMasterSparePartListVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkMasterSparePartVM : CreateMasterSparePartListVM
    {
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkMasterSparePartResponseVM
    {
        public List<BulkMasterSparePartVM> SuccessList { get; set; }
        public List<BulkMasterSparePartVM> FailedList { get; set; }
    }

    /// <summary>
    /// A page of the list holds the records whose columns hold these values.
    /// </summary>
    public class ViewSparePartByFilterVM
    {
        public string PartNumber { get; set; }
        public string PartNumber1 { get; set; }
        public string Description { get; set; }
        public string MaterialGroup { get; set; }
    }
}
