using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A part of a frame size's configuration. An option column (HRPosition to C) that holds a
    /// value limits the part to the configurations with that option; an empty one fits all.
    /// </summary>
    public class DIBLauffMaster : BaseMasterEntity
    {
        public int? LauffMasterId { get; set; }
        public string FrameSize { get; set; }
        public string UniqueKit { get; set; }
        public string LauffNo { get; set; }
        public string UniqueID { get; set; }
        public string PartNO { get; set; }
        public string PartDescription { get; set; }
        public decimal? Qty { get; set; }
        public string Type { get; set; }
        public string Voltage550 { get; set; }
        public string Rectifier136 { get; set; }
        public string UniqueID2200 { get; set; }
        public string TerminalBox { get; set; }
        public string HRPosition { get; set; }
        public string CableEntry { get; set; }
        public string TF { get; set; }
        public string TW { get; set; }
        public string Flange { get; set; }
        public string IP { get; set; }
        public string C { get; set; }
        public string BC { get; set; }
    }
}
