using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateDIBFlangePriceVM
    {
        public string FrameSize { get; set; }
        public string B5FlangeRingOD { get; set; }
        public string B5FlangeRingTanNo { get; set; }
        public string NonBrakePrice { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBFlangePriceVM : CreateDIBFlangePriceVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class DIBFlangePriceVM : CreateDIBFlangePriceVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkDIBFlangePriceVM : CreateDIBFlangePriceVM
    {
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkDIBFlangePriceResponseVM
    {
        public List<BulkDIBFlangePriceVM> SuccessList { get; set; }
        public List<BulkDIBFlangePriceVM> FailedList { get; set; }
    }

    /// <summary>
    /// A page of the list holds the records whose columns hold these values.
    /// </summary>
    public class DIBFlangePriceByFilterVM
    {
        public string FrameSize { get; set; }
        public string B5FlangeRingTanNo { get; set; }
    }
}
