// Stand-in for the Rotativa.AspNetCore package (see RotativaConfiguration.cs): renders a Razor view
// with its model to HTML and has wkhtmltopdf turn that HTML into a PDF.
using System.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.DependencyInjection;
using Rotativa.AspNetCore.Options;

namespace Rotativa.AspNetCore
{
    public class ViewAsPdf : ActionResult
    {
        public ViewAsPdf(string viewName, string baseUrl, object model)
        {
            ViewName = viewName;
            BaseUrl = baseUrl;
            Model = model;
        }

        public string ViewName { get; }
        /// <summary>Address that relative links in the view resolve against.</summary>
        public string BaseUrl { get; }
        public object Model { get; }
        public Size PageSize { get; set; } = Size.A4;
        public Margins PageMargins { get; set; }
        /// <summary>Further wkhtmltopdf switches, as on its command line.</summary>
        public string CustomSwitches { get; set; }
        /// <summary>Where set, the PDF is sent as a download of this name.</summary>
        public string FileName { get; set; }

        public async Task<byte[]> BuildFile(ActionContext context)
        {
            var html = await RenderView(context);
            if (!string.IsNullOrEmpty(BaseUrl))
            {
                html = "<base href=\"" + BaseUrl + "/\">" + html;
            }
            return await ToPdf(html);
        }

        public override async Task ExecuteResultAsync(ActionContext context)
        {
            var pdf = await BuildFile(context);
            var response = context.HttpContext.Response;
            response.ContentType = "application/pdf";
            if (!string.IsNullOrEmpty(FileName))
            {
                response.Headers.ContentDisposition = "attachment; filename=\"" + FileName + "\"";
            }
            await response.Body.WriteAsync(pdf);
        }

        private async Task<string> RenderView(ActionContext context)
        {
            var engine = context.HttpContext.RequestServices.GetRequiredService<ICompositeViewEngine>();
            var found = engine.GetView(null, ViewName, true);
            if (!found.Success)
            {
                found = engine.FindView(context, ViewName, true);
            }
            if (!found.Success)
            {
                throw new InvalidOperationException("The view " + ViewName + " was not found.");
            }
            var viewData = new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()) { Model = Model };
            var tempData = context.HttpContext.RequestServices.GetRequiredService<ITempDataDictionaryFactory>().GetTempData(context.HttpContext);
            using var writer = new StringWriter();
            await found.View.RenderAsync(new ViewContext(context, found.View, viewData, tempData, writer, new HtmlHelperOptions()));
            return writer.ToString();
        }

        private async Task<byte[]> ToPdf(string html)
        {
            var output = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Unset margins become zero on every side in this stub, unlike Rotativa, which leaves
            // them to wkhtmltopdf's own defaults.
            var margins = PageMargins ?? new Margins(0, 0, 0, 0);
            var tool = RotativaConfiguration.RotativaPath == null ? null : Path.Combine(RotativaConfiguration.RotativaPath, "wkhtmltopdf");
            var start = new ProcessStartInfo(File.Exists(tool) ? tool : "wkhtmltopdf",
                $"-q -s {PageSize} -T {margins.Top} -R {margins.Right} -B {margins.Bottom} -L {margins.Left} {CustomSwitches} - \"{output}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.Environment["QT_QPA_PLATFORM"] = "offscreen";
            using (var process = Process.Start(start))
            {
                await process.StandardInput.WriteAsync(html);
                process.StandardInput.Close();
                var error = process.StandardError.ReadToEndAsync();
                await process.WaitForExitAsync();
                // A part that fails to load (a header page, an image) still leaves the PDF written.
                if (!File.Exists(output))
                {
                    throw new InvalidOperationException("wkhtmltopdf made no PDF: " + await error);
                }
            }
            try
            {
                return await File.ReadAllBytesAsync(output);
            }
            finally
            {
                File.Delete(output);
            }
        }
    }
}
