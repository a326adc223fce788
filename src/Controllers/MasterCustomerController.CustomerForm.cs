/*
 * Fills an Excel customer form file on disk from a MasterCustomerVM, writing fields into fixed
 * cells of the "SEW CRF" and "Sheet2" worksheets and saving the workbook in place. SplitName
 * breaks long text at or before character 35, preferring a word boundary, so values fit the
 * template's cells. The customer name uses both parts (the second also capped at 35), while
 * addresses, district and city keep only the first part and drop the rest. The method expects the
 * file at destinationFilePath to already contain those two named sheets.
 */
using AutoMapper;
using PeldaTec.Contracts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Net.Http.Headers;
using PeldaTec.Services.Common;
using OfficeOpenXml;
using PeldaTec.Entities.ViewModel;
using OfficeOpenXml.Table;
using System.Data;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Linq;
using ClosedXML.Excel;
using Microsoft.Extensions.Configuration.Json;
using System.Net.Mail;
using OfficeOpenXml.Table.PivotTable;
using OfficeOpenXml.DataValidation;
using System.Reflection;
using static System.Net.WebRequestMethods;
using System.Data.SqlTypes;
using DocumentFormat.OpenXml.Drawing.Charts;
using PeldaTec.Entities;
using System.ComponentModel;

namespace PeldaTec.WebApi.Controllers
{
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {
        /// <summary>
        /// Opens the file at destinationFilePath, writes into it and saves it back to the same
        /// path; nothing is returned.
        /// </summary>
        private void setCustomerMasterValues(MasterCustomerVM result, string destinationFilePath)
        {
            using (ExcelPackage package = new ExcelPackage(new FileInfo(destinationFilePath)))
            {
                DateFormatConverter dateFormatConverter = new DateFormatConverter();
                // A workbook with no worksheets is left untouched and is not saved.
                if (package.Workbook.Worksheets.Count > 0)
                {
                    // Both lookups take the newest ApprovalHistory entry by CreatedDate; with an
                    // empty history they yield null, so the approver cells show a blank name and
                    // just "Date: ".
                    string latestFromEmployee = result.ApprovalHistory.OrderByDescending(e => e.CreatedDate).Select(e => e.FromEmployee).FirstOrDefault();
                    string latestApprovedBy = result.ApprovalHistory.OrderByDescending(e => e.CreatedDate).Select(e => e.CreatedDate).FirstOrDefault();

                    ExcelWorksheet ws = package.Workbook.Worksheets["SEW CRF"];

                    // The cast binds to the CreatedDate declared on LogUpdateVM rather than to any
                    // same-named member declared on the derived type; a missing date becomes an
                    // empty string.
                    string createdDateValue = ((LogUpdateVM)result).CreatedDate.HasValue ? dateFormatConverter.FormatDateTime(((LogUpdateVM)result).CreatedDate.Value) : "";
                    string visitedDateValue = result.VisitedDate.HasValue ? dateFormatConverter.FormatDateTime(result.VisitedDate.Value) : "";

                    // The saved workbook keeps this sheet unprotected.
                    ws.Protection.IsProtected = false;

                    var (part1Name, part2Name) = SplitName(result.Name);
                    ws.Cells[7, 4].Value = part1Name;
                    // Only the first 35 characters of the name's overflow are kept; anything past
                    // 35 + 35 characters is dropped.
                    ws.Cells[8, 4].Value = part2Name.Length > 35 ? part2Name.Substring(0, 35) : part2Name;
                    // Item1 keeps at most the first 35 characters (or up to the last space before
                    // them); the remainder of the address is not written anywhere.
                    ws.Cells[9, 4].Value = SplitName(result.BillingAddress).Item1;
                    ws.Cells[10, 4].Value = SplitName(result.Address2).Item1;
                    ws.Cells[11, 4].Value = SplitName(result.MasterDistrict).Item1;
                    ws.Cells[12, 4].Value = SplitName(result.MasterCity).Item1;
                    ws.Cells[13, 4].Value = result.Zip;
                    // Coded lookups are shown as "code - name" when a SAP code exists, e.g. code
                    // "07" and state "North" become "07 - North"; otherwise only the name is
                    // written.
                    ws.Cells[15, 4].Value = string.IsNullOrEmpty(result.MasterStateSapCode) ? result.MasterState : result.MasterStateSapCode + " - " + result.MasterState;
                    ws.Cells[16, 4].Value = result.MasterSalesOfficeOAEmail;
                    ws.Cells[19, 4].Value = result.PanNo;
                    ws.Cells[20, 4].Value = result.GstNo;
                    ws.Cells[21, 4].Value = result.SeedingCompanyTypeValue;
                    ws.Cells[22, 4].Value = result.ApproximateTurnOver;
                    ws.Cells[23, 4].Value = result.MachineManufacturedType;
                    ws.Cells[24, 4].Value = result.BuyingFromName;
                    // Requires at least one contact entry; an empty collection throws here before
                    // anything is saved.
                    ws.Cells[25, 4].Value = result.CustomerContactInformation[0].Name;
                    ws.Cells[26, 4].Value = result.CustomerContactInformation[0].Email + " / " + result.CustomerContactInformation[0].Mobile;
                    ws.Cells[27, 4].Value = result.WEB;
                    ws.Cells[28, 4].Value = result.ShortVisitReport;
                    ws.Cells[29, 4].Value = result.CustomerCompetitor;
                    ws.Cells[30, 4].Value = result.DesiredCreditLimit;
                    ws.Cells[32, 4].Value = string.IsNullOrEmpty(result.MasterIndustrySapCode) ? result.MasterIndustryType : result.MasterIndustrySapCode + " - " + result.MasterIndustryType;
                    // Unlike the other coded fields, the value comes first and the category
                    // second.
                    ws.Cells[33, 4].Value = string.IsNullOrEmpty(result.SeedingCustomerCategory) ? result.SeedingCustomerCategoryValue : result.SeedingCustomerCategoryValue + " - " + result.SeedingCustomerCategory;
                    ws.Cells[34, 4].Value = string.IsNullOrEmpty(result.MasterPaymentTermSapCode) ? result.MasterPaymentTerm : result.MasterPaymentTermSapCode + " - " + result.MasterPaymentTerm;
                    ws.Cells[35, 4].Value = result.MasterRegionName;
                    ws.Cells[36, 4].Value = result.MasterCountry;
                    ws.Cells[37, 4].Value = string.IsNullOrEmpty(result.MasterSalesOfficeSapCode) ? result.MasterSalesOffice : result.MasterSalesOfficeSapCode + " - " + result.MasterSalesOffice;
                    ws.Cells[38, 4].Value = result.MasterSalesOfficeGroup;
                    ws.Cells[39, 4].Value = result.MasterTaxClass;

                    // Repeats the same name split in column 8, next to the shipping address in row
                    // 9.
                    ws.Cells[7, 8].Value = part1Name;
                    ws.Cells[8, 8].Value = part2Name.Length > 35 ? part2Name.Substring(0, 35) : part2Name;
                    ws.Cells[9, 8].Value = SplitName(result.ShippingAddress).Item1;

                    // Signature block: the name goes in row 43 and a "Date: " line in row 46 of
                    // the same column, for creator (column 3), visitor (column 4) and latest
                    // approver (column 9).
                    ws.Cells[43, 3].Value = result.CreatedByName;
                    ws.Cells[46, 3].Value = "Date: " + createdDateValue;

                    ws.Cells[43, 4].Value = result.VisitedByName;
                    ws.Cells[46, 4].Value = "Date: " + visitedDateValue;

                    ws.Cells[43, 9].Value = latestFromEmployee;
                    ws.Cells[46, 9].Value = "Date: " + latestApprovedBy;

                    // The second sheet receives commercial terms; the payment term is written here
                    // as well as on the first sheet.
                    ExcelWorksheet ws1 = package.Workbook.Worksheets["Sheet2"];

                    ws1.Cells[4, 3].Value = result.MasterContainerNumber;
                    ws1.Cells[5, 3].Value = result.SeedingCustomerTypeValue;
                    ws1.Cells[6, 3].Value = result.CountryFactorSpare;
                    ws1.Cells[6, 5].Value = result.DiscountSpare;
                    ws1.Cells[7, 3].Value = result.CountryFactorUnits;
                    ws1.Cells[7, 5].Value = result.DiscountUnit;
                    ws1.Cells[10, 3].Value = result.SeedingPaymentTermTypeValue;
                    ws1.Cells[12, 3].Value = string.IsNullOrEmpty(result.MasterPaymentTermSapCode) ? result.MasterPaymentTerm : result.MasterPaymentTermSapCode + " - " + result.MasterPaymentTerm;
                    ws1.Cells[17, 3].Value = string.IsNullOrEmpty(result.DispatchPlantSapCode) ? result.DispatchPlant : result.DispatchPlantSapCode + " - " + result.DispatchPlant;
                    ws1.Cells[19, 3].Value = string.IsNullOrEmpty(result.MasterFrieghtSapCode) ? result.MasterFrieghtTerm : result.MasterFrieghtSapCode + " - " + result.MasterFrieghtTerm;
                    ws1.Cells[21, 3].Value = string.IsNullOrEmpty(result.MasterDeliverySapCode) ? result.MasterDeliveryTerm : result.MasterDeliverySapCode + " - " + result.MasterDeliveryTerm;
                    ws1.Cells[23, 3].Value = string.IsNullOrEmpty(result.MasterTransporterSapCode) ? result.MasterTransporterTerm : result.MasterTransporterSapCode + " - " + result.MasterTransporterTerm;
                    ws1.Cells[25, 3].Value = result.MasterGstTerm;
                    ws1.Cells[27, 3].Value = result.PF;

                    package.Save();
                }
            }
        }
        /// <summary>
        /// Returns the text unchanged with an empty second part when it is null, empty or at most
        /// 35 characters long.
        /// </summary>
        public static (string Part1, string Part2) SplitName(string name)
        {
            // A null name comes back as (null, ""), so callers can still read Part2.Length safely.
            if (name == null || name == "")
            {
                return (name, string.Empty);
            }
            // The search below assumes the string is longer than 35 characters, which this check
            // guarantees.
            if (name.Length <= 35)
            {
                // If length is below or equal to 35, return the whole string as part1 and an empty string as part2.
                return (name, string.Empty);
            }

            // Find the last space within the first 35 characters
            int lastSpaceIndex = name.LastIndexOf(' ', 35);

            // Example: a 50-character name whose last space within the first 36 characters sits at
            // index 30 yields part1 = characters 0–29 and part2 = the last 20 characters, both
            // trimmed; with no space at all, the cut falls at exactly 35.
            if (lastSpaceIndex == -1)
            {
                // No space found in the first 35 characters, so directly split at 35
                lastSpaceIndex = 35;
            }

            // Split the string at the identified space
            string part1 = name.Substring(0, lastSpaceIndex).Trim();
            // Part2 starts at the split point and is trimmed, which drops the space the split was
            // made on.
            string part2 = name.Substring(lastSpaceIndex).Trim();

            return (part1, part2);
        }
    }
}
