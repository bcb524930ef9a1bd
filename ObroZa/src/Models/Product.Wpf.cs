namespace ObroZa.Models
{
    /// <summary>
    /// What the WPF head's PDF windows read of a product.
    /// </summary>
    public partial class Product
    {
        /// <summary>Stamp the viewer with the time and the user, renewed each minute.</summary>
        public bool ShowTimestamp { get; set; }

        /// <summary>Where the product's document is kept on this machine.</summary>
        public ObroZaInfo ObroZaInfo { get; set; }

        /// <summary>How many items the product's document holds.</summary>
        public int TotalItems { get; set; }
    }

    public class ObroZaInfo
    {
        public string PhysicalPath { get; set; }
    }
}
