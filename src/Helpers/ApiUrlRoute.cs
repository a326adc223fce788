namespace PeldaTec.WebApi.Helpers
{
    /// <summary>Action routes, under their controller's route.</summary>
    public static class ApiUrlRoute
    {
        public static class Complaint
        {
            public const string Approval = "Approval";
        }
    }
}
