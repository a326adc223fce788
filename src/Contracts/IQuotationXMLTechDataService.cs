namespace PeldaTec.Contracts
{
    public interface IQuotationXMLTechDataService
    {
        /// <summary>
        /// Keyed by quote number, not by id; it both adds and modifies.
        /// </summary>
        Task addOrModifyTechData(string quoteNumber, int? userId);
    }
}
