/*
 * Gives derived controllers helpers for reading the signed-in user's claims, copying mail
 * settings, turning an uploaded Excel workbook into JSON, checking that a path stays under a
 * folder, wrapping a byte array as an uploaded file, and computing a quotation's average discount.
 * ReadExcelasJSON opens the workbook and checks each sheet's first row against the required column
 * names. It then places each cell by the column letters of its reference, using
 * CellReferenceToIndex and GetColumnIndex, reads its text through GetCellValue, and serializes the
 * resulting table. GetAverageDisCount prices each quotation line through GetOriginalPrice. The
 * only instance state is the token service and mapper that the constructors store; the static
 * helpers keep no state.
 */
using AutoMapper;
using Contracts.Common;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.VCT_Control;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text.RegularExpressions;

namespace PeldaTec.WebApi.Controllers
{
    public class BaseController<T> : ControllerBase
    {
        /// <summary>
        /// Stays null when a derived controller calls the parameterless or one-argument
        /// constructor, so only controllers built with that dependency may use it.
        /// </summary>
        protected readonly ITokenService _tokenService;
        protected readonly IMapper _mapper;

        public BaseController()
        {
        }
        public BaseController(ITokenService tokenService)
        {
            _tokenService = tokenService;
        }

        public BaseController(ITokenService tokenService, IMapper mapper)
        {
            _tokenService = tokenService;
            _mapper = mapper;
        }

        [ApiExplorerSettings(IgnoreApi = true)]
        protected int? GetUserIdFromAccessToken()
        {
            // If the claim is absent, Convert.ToInt32 receives null and returns 0, so the result
            // is 0 rather than null; a non-numeric claim throws FormatException.
            var userID = User.FindFirstValue(ClaimTypes.NameIdentifier);
            return Convert.ToInt32(userID);

        }

        [ApiExplorerSettings(IgnoreApi = true)]
        protected string GetUserRoleFromAccessToken()
        {
            var Role = User.FindFirstValue(ClaimTypes.Role);
            return Role;
        }

        [ApiExplorerSettings(IgnoreApi = true)]
        protected decimal RoundUpDecimalValue(decimal value)
        {
            // Math.Round with no mode rounds midpoints to the even digit, so 2.345 gives 2.34 and
            // 2.355 gives 2.36.
            decimal data = Math.Round(value, 2);
            return data;
        }

        [ApiExplorerSettings(IgnoreApi = true)]
        protected string GetUserNameFromAccessToken()
        {
            var UserName = User.FindFirstValue(ClaimTypes.Name);
            return UserName;
        }

        /// <summary>
        /// Get email setting
        /// </summary>
        protected static MailSettingsVM GetEmailSetting(AppSettings _appSettings)
        {
            // Builds a new object on each call and copies seven settings, credentials included,
            // one to one.
            MailSettingsVM mailSetting = new MailSettingsVM();
            mailSetting.Port = _appSettings.Port;
            mailSetting.Server = _appSettings.Server;
            mailSetting.SenderEmail = _appSettings.SenderEmail;
            mailSetting.UserName = _appSettings.UserName;
            mailSetting.Password = _appSettings.Password;
            mailSetting.AttachmentSize = _appSettings.AttachmentSize;
            mailSetting.DomainVerify = _appSettings.DomainVerify;
            return mailSetting;
        }

        protected static string ReadExcelasJSON(IFormFile file, string[] columnList)
        {
            try
            {
                DataTable dtTable = new DataTable();
                // The upload is opened read-only; the using block disposes the document before the
                // JSON is returned.
                using (SpreadsheetDocument spreadSheetDocument = SpreadsheetDocument.Open(file.OpenReadStream(), false))
                {
                    WorkbookPart workbookPart = spreadSheetDocument.WorkbookPart;
                    Sheets sheets = workbookPart.Workbook.GetFirstChild<Sheets>();
                    // Every sheet writes into the same table, and each sheet's header is checked
                    // again against the same column list.
                    foreach (Sheet sheet in sheets.OfType<Sheet>())
                    {
                        Worksheet workSheet = ((WorksheetPart)workbookPart.GetPartById(sheet.Id)).Worksheet;
                        SheetData sheetData = workSheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.SheetData>();
                        IEnumerable<DocumentFormat.OpenXml.Spreadsheet.Row> rows = sheetData.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>();
                        //Read the first Row for header
                        int headerIndex = 0;
                        // Throws if a sheet has no rows, because ElementAt(0) finds nothing.
                        foreach (Cell cell in rows.ElementAt(0))
                        {
                            // Header cells must appear in exactly the order of columnList, because
                            // the next expected name is picked by the cell's position in the header
                            // row. A header row with more cells than columnList holds throws
                            // IndexOutOfRangeException.
                            var name = columnList[headerIndex++];
                            // Only the cell text is trimmed; both sides are lowercased. An empty
                            // header cell gives null, which fails the match and reports that name
                            // as missing.
                            if (name.ToString().ToLower() == GetCellValue(spreadSheetDocument, cell)?.Trim().ToLower())
                            {
                                // A column is added only the first time its position is reached,
                                // so a second sheet reuses the first sheet's columns. The column
                                // takes the cell's trimmed text, not the name in columnList.
                                if (dtTable.Columns.Count < headerIndex)
                                {
                                    dtTable.Columns.Add(GetCellValue(spreadSheetDocument, cell));
                                }
                            }
                            else
                            {
                                throw new InvalidExpressionException(name + " column is missing");
                            }
                        }
                        // A header shorter than the list is rejected, naming the first absent
                        // column.
                        if (headerIndex < columnList.Length)
                        {
                            throw new InvalidExpressionException(columnList[headerIndex] + " column is missing");
                        }

                        int rowCount = 0;
                        foreach (var row in rows)
                        {
                            DataRow dataRow = dtTable.NewRow();
                            for (int columnCount = 0; columnCount < row.Descendants<DocumentFormat.OpenXml.Spreadsheet.Cell>().Count(); columnCount++)
                            {
                                Cell cell = row.Descendants<Cell>().ElementAt(columnCount);

                                // Cells are placed by their reference letters rather than by their
                                // order in the row, so a row storing only A2 and C2 fills columns
                                // 0 and 2 and leaves column 1 unset.
                                int columnIndex = CellReferenceToIndex(cell);

                                dataRow[columnIndex] = GetCellValue(spreadSheetDocument, cell);

                            }
                            // The counter restarts for each sheet, so every sheet's header row is
                            // left out of the data.
                            if (rowCount > 0)
                            {
                                dtTable.Rows.Add(dataRow);
                            }
                            rowCount++;

                        }
                    }
                    // Newtonsoft writes a DataTable as an array of objects keyed by column name,
                    // one object per data row.
                    string products = JsonConvert.SerializeObject(dtTable);
                    return products;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }

        }

        /// <summary>
        /// Whether the path lies inside the folder (not the folder itself), once both are made full.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        protected static bool IsInsideFolder(string baseFolder, string path)
        {
            // An empty base folder means the current directory, and a relative path is also
            // resolved against it.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // The trailing separator stops a sibling such as /data/apple/x from passing as
                // inside /data/app.
                root += Path.DirectorySeparatorChar;
            }
            // The comparison is case-sensitive, and ".." segments are already resolved, so
            // /data/app/../etc/x becomes /data/etc/x and fails.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        private static int CellReferenceToIndex(Cell cell)
        {
            int index = 0;
            string reference = cell.CellReference.ToString().ToUpper();
            // For example, AB12 becomes AB and gives 27.
            index = (int)GetColumnIndex(reference);
            return index;
        }

        private static int? GetColumnIndex(string cellReference)
        {
            if (string.IsNullOrEmpty(cellReference))
            {
                return null;
            }
            //remove digits
            string columnReference = Regex.Replace(cellReference.ToUpper(), @"[\d]", string.Empty);
            // Starting at -1 makes the result zero based: for AB, B adds 1*2 to give 1, then A
            // adds 26*1 to give 27.
            int columnNumber = -1;
            int mulitplier = 1;

            //working from the end of the letters take the ASCII code less 64 (so A = 1, B =2...etc)
            //then multiply that number by our multiplier (which starts at 1)
            //multiply our multiplier by 26 as there are 26 letters
            foreach (char c in columnReference.ToCharArray().Reverse())
            {
                columnNumber += mulitplier * ((int)c - 64);

                mulitplier = mulitplier * 26;
            }

            //the result is zero based
            return columnNumber;
        }

        public static string GetCellValue(SpreadsheetDocument document, Cell cell)
        {
            SharedStringTablePart stringTablePart = document.WorkbookPart.SharedStringTablePart;
            // Cells with no CellValue element return null.
            if (cell.CellValue != null)
            {
                string value = cell.CellValue.InnerXml;
                if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
                {
                    // For shared strings, the stored value is an index into the workbook's shared
                    // string table, and the item's text is returned.
                    return stringTablePart.SharedStringTable.ChildElements[Int32.Parse(value)].InnerText.Trim();
                }
                else
                {
                    // Other types return the stored text as written, so numbers stay unformatted
                    // and dates appear as serial numbers.
                    return value?.Trim();
                }
            }

            return null;
        }

        protected static IFormFile GetFileFromByteArray(byte[] Files, string FileName)
        {
            var stream = new MemoryStream(Files);
            // The headers must be set, because FormFile stores ContentType in its headers. The
            // stream is not disposed here and lives as long as the returned file.
            var file = new FormFile(stream, 0, Files.Length, "Data", FileName)
            {
                Headers = new HeaderDictionary()
            };
            var provider = new FileExtensionContentTypeProvider();
            // The content type comes from the file name's extension; unknown extensions fall back
            // to a generic binary type.
            if (!provider.TryGetContentType(FileName, out var contentType))
            {
                contentType = "application/octet-stream";
            }

            file.ContentType = contentType;
            return file;

        }

        protected static decimal GetAverageDisCount(string quotationType, List<QuotationApprovedDiscountLogDetailsVM> QuotationDetails, decimal dollar, string CurrencyTypeValue,decimal AirFreight = 0, decimal EuroPrice = 1)
        {
            decimal? TotalSellPrice = 0, TotalSellPriceForQuantity = 0;
            foreach (var item in QuotationDetails)
            {
                decimal OriginalPrice;

                // Throws InvalidOperationException when a line has no list price.
                OriginalPrice = GetOriginalPrice(CurrencyTypeValue, item.LPEuro.Value, EuroPrice, dollar);

                decimal? SellPriceForQty = null;
                // The totals are nullable, so a single line with no quantity or no TotalLineAmount
                // makes its total null for good, and the later .Value throws.
                SellPriceForQty = item.Quantity == null ? null : OriginalPrice * item.Quantity;

                TotalSellPrice = TotalSellPrice + SellPriceForQty;
                TotalSellPriceForQuantity = TotalSellPriceForQuantity + item.TotalLineAmount;
            }
            var TotalSellPriceDiff = TotalSellPrice - TotalSellPriceForQuantity;
            decimal TotalSellPriceDiffValue = AirFreight + TotalSellPriceDiff.Value;

            // Worked case: one line at list 100 euro, rate 1, quantity 2, line amount 170, no
            // freight gives (200 - 170) * 100 / 200 = 15. An empty list leaves the total at 0 and
            // throws DivideByZeroException.
            var AVGDis = (TotalSellPriceDiffValue) * 100 / TotalSellPrice.Value;
            return AVGDis;
        }

        private static decimal GetOriginalPrice(string seedingCurrencyTypeValue, decimal lPEuro, decimal euroPrice, decimal dollar)
        {
            // Any currency string other than these two, null included, is priced in euro.
            if (seedingCurrencyTypeValue == SeedingCurrencyTypeValue.EURO.ToString())
            {
                return lPEuro * euroPrice;
            }
            else if (seedingCurrencyTypeValue == SeedingCurrencyTypeValue.DOLLAR.ToString())
            {
                // For example, 100 * 1.1 / 1.25 = 88; a dollar rate of 0 throws
                // DivideByZeroException.
                return (lPEuro * euroPrice) / dollar;
            }
            return lPEuro * euroPrice;
        }
    }
}
