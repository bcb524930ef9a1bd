namespace ObroZa.Models
{
    /// <summary>
    /// Who may open a product's learning activities, as the server sends it.
    /// </summary>
    public partial class Product
    {
        public bool IsLoginRequired { get; set; }

        /// <summary>The role whose users may open the activities.</summary>
        public int RoleId { get; set; }

        /// <summary>The platforms the activities open on, a comma list; "*" admits every platform.</summary>
        public string Allow { get; set; }
    }
}
