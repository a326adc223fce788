#!/usr/bin/env python3
"""Makes the customer forms in src/wwwroot/Files in their plainest form: the sheets that the customer
controller fills, with a label beside each cell that it writes."""
import os, zipfile
from xml.sax.saxutils import escape

MASTER = {
    "SEW CRF": {"B7": "Name", "B8": "Name (continued)", "B9": "Address", "B10": "Address 2", "B11": "District",
                "B12": "City", "B13": "Pin code", "B15": "State", "B16": "Sales office OA e-mail", "B19": "PAN",
                "B20": "GST", "B21": "Company type", "B22": "Approximate turnover", "B23": "Machines manufactured",
                "B24": "Buying from", "B25": "Contact person", "B26": "Contact e-mail / mobile", "B27": "Web",
                "B28": "Short visit report", "B29": "Competitors", "B30": "Desired credit limit", "B32": "Industry",
                "B33": "Customer category", "B34": "Payment term", "B35": "Region", "B36": "Country",
                "B37": "Sales office", "B38": "Sales office group", "B39": "Tax class", "G7": "Ship-to name",
                "G9": "Ship-to address", "C42": "Created by", "D42": "Visited by", "I42": "Approved by"},
    "Sheet2": {"B4": "Container number", "B5": "Customer type", "B6": "Country factor spare", "D6": "Discount spare",
               "B7": "Country factor units", "D7": "Discount units", "B10": "Payment term type", "B12": "Payment term",
               "B17": "Dispatch plant", "B19": "Freight term", "B21": "Delivery term", "B23": "Transporter term",
               "B25": "GST term", "B27": "P&F"},
}
CREDIT = {
    "SEW CRF": {"B7": "Name", "B9": "Address", "B20": "GST", "B30": "Desired credit limit", "B31": "Credit limit",
                "B34": "Payment term", "I42": "Approved by"},
}


def row_of(ref):
    return int("".join(c for c in ref if c.isdigit()))


def workbook(path, sheets):
    strings = [text for cells in sheets.values() for text in cells.values()]
    ns = 'xmlns="http://schemas.openxmlformats.org/spreadsheetml/2006/main"'
    rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships"
    with zipfile.ZipFile(path, "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr("[Content_Types].xml",
                   '<?xml version="1.0" encoding="UTF-8"?><Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types">'
                   '<Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/>'
                   '<Default Extension="xml" ContentType="application/xml"/>'
                   '<Override PartName="/xl/workbook.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"/>'
                   '<Override PartName="/xl/styles.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml"/>'
                   '<Override PartName="/xl/sharedStrings.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml"/>'
                   + "".join(f'<Override PartName="/xl/worksheets/sheet{i}.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"/>'
                             for i in range(1, len(sheets) + 1)) + "</Types>")
        z.writestr("_rels/.rels", f'<?xml version="1.0" encoding="UTF-8"?><Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
                   f'<Relationship Id="rId1" Type="{rel}/officeDocument" Target="xl/workbook.xml"/></Relationships>')
        z.writestr("xl/workbook.xml", f'<?xml version="1.0" encoding="UTF-8"?><workbook {ns} xmlns:r="{rel}"><sheets>'
                   + "".join(f'<sheet name="{escape(name)}" sheetId="{i}" r:id="rId{i}"/>' for i, name in enumerate(sheets, 1))
                   + "</sheets></workbook>")
        z.writestr("xl/_rels/workbook.xml.rels", '<?xml version="1.0" encoding="UTF-8"?><Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
                   + "".join(f'<Relationship Id="rId{i}" Type="{rel}/worksheet" Target="worksheets/sheet{i}.xml"/>' for i in range(1, len(sheets) + 1))
                   + f'<Relationship Id="rId{len(sheets) + 1}" Type="{rel}/styles" Target="styles.xml"/>'
                   + f'<Relationship Id="rId{len(sheets) + 2}" Type="{rel}/sharedStrings" Target="sharedStrings.xml"/></Relationships>')
        z.writestr("xl/styles.xml", f'<?xml version="1.0" encoding="UTF-8"?><styleSheet {ns}><fonts count="1"><font><sz val="11"/><name val="Calibri"/></font></fonts>'
                   '<fills count="2"><fill><patternFill patternType="none"/></fill><fill><patternFill patternType="gray125"/></fill></fills>'
                   '<borders count="1"><border><left/><right/><top/><bottom/><diagonal/></border></borders>'
                   '<cellStyleXfs count="1"><xf numFmtId="0" fontId="0"/></cellStyleXfs><cellXfs count="1"><xf numFmtId="0" fontId="0" xfId="0"/></cellXfs>'
                   '<cellStyles count="1"><cellStyle name="Normal" xfId="0" builtinId="0"/></cellStyles></styleSheet>')
        z.writestr("xl/sharedStrings.xml", f'<?xml version="1.0" encoding="UTF-8"?><sst {ns} count="{len(strings)}" uniqueCount="{len(strings)}">'
                   + "".join(f"<si><t>{escape(text)}</t></si>" for text in strings) + "</sst>")
        index = 0
        for i, cells in enumerate(sheets.values(), 1):
            rows = {}
            for ref in cells:
                rows.setdefault(row_of(ref), []).append((ref, index))
                index += 1
            data = "".join(f'<row r="{r}">' + "".join(f'<c r="{ref}" t="s"><v>{n}</v></c>' for ref, n in sorted(rows[r])) + "</row>"
                           for r in sorted(rows))
            z.writestr(f"xl/worksheets/sheet{i}.xml", f'<?xml version="1.0" encoding="UTF-8"?><worksheet {ns}><sheetData>{data}</sheetData></worksheet>')


folder = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "wwwroot", "Files")
workbook(os.path.join(folder, "Customer_master_format.xlsx"), MASTER)
workbook(os.path.join(folder, "Customer_Credit_Approval_Form.xlsx"), CREDIT)
