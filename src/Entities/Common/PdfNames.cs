namespace PeldaTec.Entities.Common
{
    /// <summary>The documents that CommonOperation's printPDF makes a PDF of, by the name its route takes.</summary>
    public enum PdfNames
    {
        QuotationHeader,
        Amendment,
        FOC,
        Disassembly,
        Complaint
    }
}
