namespace PeldaTec.Contracts
{
    public interface IQuotationHeaderService
    {
        Task<byte[]> GetFileByPath(string filePath);
    }
}
