// Stand-in for the Rotativa.AspNetCore package, which no registry here serves. It keeps only the
// members that this program calls; the PDF itself is made by Debian's wkhtmltopdf.
namespace Rotativa.AspNetCore
{
    public static class RotativaConfiguration
    {
        /// <summary>Folder that holds the wkhtmltopdf tool; where it holds none, the one on PATH is used.</summary>
        public static string RotativaPath { get; private set; }

        public static void Setup(string wwwroot, string wkhtmltopdfRelativePath = "Rotativa")
        {
            RotativaPath = wwwroot == null ? null : Path.Combine(wwwroot, wkhtmltopdfRelativePath);
        }
    }
}
