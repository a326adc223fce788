namespace PeldaTec.Contracts
{
    public interface IMasterSparePartListService
    {
    }
}
