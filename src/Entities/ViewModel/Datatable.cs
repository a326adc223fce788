/*
 * Bind the paging, ordering and search parameters that a DataTables grid posts, and shape the
 * reply it expects: the reply echoes draw and gives the row counts before and after filtering,
 * with the page of rows.
 */
namespace Entities.ViewModel
{
    /// <summary>
    /// A data table's request: paging, ordering and searching, in the table's own names.
    /// </summary>
    public class DatatableRequest
    {
        public int draw { get; set; }
        /// <summary>
        /// start is the offset of the page's first row and length is its row count; with start 20
        /// and length 10, the reply holds rows 21 to 30.
        /// </summary>
        public int start { get; set; }
        public int length { get; set; }
        /// <summary>
        /// These initializers keep search, order and columns non-null when the request leaves them
        /// out.
        /// </summary>
        public DatatableSearch search { get; set; } = new DatatableSearch();
        public List<DatatableOrder> order { get; set; } = new List<DatatableOrder>();
        public List<DatatableColumn> columns { get; set; } = new List<DatatableColumn>();
    }

    public class DatatableSearch
    {
        public string value { get; set; }
    }

    public class DatatableOrder
    {
        /// <summary>
        /// An index into columns; dir is asc or desc in the DataTables protocol.
        /// </summary>
        public int column { get; set; }
        public string dir { get; set; }
    }

    public class DatatableColumn
    {
        public string data { get; set; }
        public DatatableSearch search { get; set; } = new DatatableSearch();
    }

    public class DatatableResponse<T>
    {
        public int draw { get; set; }
        public int recordsTotal { get; set; }
        public int recordsFiltered { get; set; }
        public List<T> data { get; set; }
    }

    public class PaginationBy
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public int RecordLimit { get; set; }
        public string CommonSearch { get; set; }
        public string OrderBy { get; set; }
        public List<SearchBy> SearchBy { get; set; }
    }

    /// <summary>The searches of a data table's columns, each of which a row must hold.</summary>
    public class SearchBy
    {
        public List<ColumnWiseSearching> ColumnWiseSearching { get; set; }
    }

    public class ColumnWiseSearching
    {
        public string ColumnName { get; set; }
        public string SearchValue { get; set; }
    }
}
