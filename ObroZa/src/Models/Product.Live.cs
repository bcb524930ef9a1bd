namespace ObroZa.Models
{
    public partial class Product
    {
        /// <summary>
        /// When the product was bought; the conference player sends it as the start and end of the viewer's access.
        /// </summary>
        public string TransactionTime { get; set; }
    }
}
