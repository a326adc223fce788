namespace PeldaTec.Contracts
{
    public interface IReportService
    {
    }
}
