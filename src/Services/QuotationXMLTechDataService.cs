using System.Xml.Linq;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Helpers;
using Services.Common;

namespace PeldaTec.Services
{
    /// <summary>The tech data of a quotation's lines: the values that their XML files give for the parameters of MasterXMLParameters.</summary>
    public class QuotationXMLTechDataService : RecordService<QuotationXMLTechData>, IQuotationXMLTechDataService
    {
        private readonly AppSettings _appSettings;

        public QuotationXMLTechDataService(IUnitOfWork unitOfWork, IOptions<AppSettings> appSettings) : base(unitOfWork)
        {
            _appSettings = appSettings.Value;
        }

        /// <summary>Reads the tech data of the quotation's lines anew from the XML files they name (FilePath is the folder under AppSettings:FilePath).</summary>
        public async Task addOrModifyTechData(string quoteNumber, int? userId)
        {
            // An unknown or deleted quote number returns with nothing changed.
            QuotationHeader header = _unitOfWork.GetRepository<QuotationHeader>().Query().Include(x => x.QuotationDetails).FirstOrDefault(x => x.QuoteNumber == quoteNumber && !x.IsDelete);
            if (header == null)
            {
                return;
            }
            // Deleted in the database at once, before any file is read. If a file then fails to
            // load, the old data is gone and nothing new is saved.
            await _repository.Query().Where(x => x.QuotationHeaderId == header.Id).ExecuteDeleteAsync();
            var parameters = _unitOfWork.GetRepository<MasterXMLParameters>().Query().Where(x => x.IsActive && !x.IsDelete).Select(x => x.Name).ToList();
            // The extension test ignores case. Lines without a file name are skipped.
            foreach (QuotationDetail detail in header.QuotationDetails.Where(x => x.FileName != null && Path.GetExtension(x.FileName).Equals(".xml", StringComparison.OrdinalIgnoreCase)))
            {
                string file = Path.Combine(_appSettings.FilePath, detail.FilePath ?? "", detail.FileName);
                if (!File.Exists(file))
                {
                    // A missing file is skipped, and its line gets no tech data.
                    continue;
                }
                var elements = XDocument.Load(file).Descendants().ToList();
                foreach (string name in parameters)
                {
                    // Takes the first element of that local name anywhere in the file, whatever
                    // its namespace, so each line gets at most one value per parameter.
                    XElement element = elements.FirstOrDefault(x => x.Name.LocalName == name);
                    if (element != null)
                    {
                        _repository.Create(new QuotationXMLTechData
                        {
                            QuotationHeaderId = header.Id, QuotationDetailId = detail.Id, Name = name, Value = element.Value, CreatedBy = userId, CreatedDate = DateTime.Now
                        });
                    }
                }
            }
            await _unitOfWork.SaveAsync();
        }
    }
}
