using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateMasterMaterialGroupVM
    {
        public string MaterialGroup { get; set; }
        public string Detail { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public string Factor { get; set; }
        public string Percentage { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditMasterMaterialGroupVM : CreateMasterMaterialGroupVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class ViewMasterMaterialGroupVM : CreateMasterMaterialGroupVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkMasterMaterialGroupVM : CreateMasterMaterialGroupVM
    {
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkMasterMaterialGroupResponseVM
    {
        public List<BulkMasterMaterialGroupVM> SuccessList { get; set; }
        public List<BulkMasterMaterialGroupVM> FailedList { get; set; }
    }

    /// <summary>
    /// A page of the list holds the records whose columns hold these values.
    /// </summary>
    public class ViewMaterialGroupByFilterVM
    {
        public string MaterialGroup { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
    }
}
