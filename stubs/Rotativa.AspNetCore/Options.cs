// Stand-in for the Rotativa.AspNetCore package (see RotativaConfiguration.cs): the page options
// that callers set on ViewAsPdf.
namespace Rotativa.AspNetCore.Options
{
    public enum Size
    {
        A4
    }

    /// <summary>Page margins in millimetres.</summary>
    public class Margins
    {
        public Margins(int top, int right, int bottom, int left)
        {
            Top = top;
            Right = right;
            Bottom = bottom;
            Left = left;
        }

        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
        public int Left { get; }
    }
}
