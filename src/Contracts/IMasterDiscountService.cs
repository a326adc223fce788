namespace PeldaTec.Contracts
{
    public interface IMasterDiscountService
    {
    }
}
