namespace PeldaTec.Services.Common
{
    /// <summary>Dates as the forms and lists show them.</summary>
    public class DateFormatConverter
    {
        public string FormatDateTime(DateTime date) => date.ToString("dd-MM-yyyy");
    }
}
