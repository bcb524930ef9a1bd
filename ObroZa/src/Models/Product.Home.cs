using System;

namespace ObroZa.Models
{
    /// <summary>
    /// The product's shop, purchase and meeting details that the home screen reads.
    /// </summary>
    public partial class Product
    {
        public ProductType ProductType { get; set; }
        public bool IsDuration { get; set; }
        public string ErrorDescription { get; set; }
        public string JoinUrl { get; set; }
        public int PaymentPlatform { get; set; }
        public bool IsPurchashable { get; set; }
        public DateTime? EndAt { get; set; }
        public string PaymentMode { get; set; }
        public bool IsSuscriptionOnly { get; set; }
        public string ForeignProductCode { get; set; }
        public int? BlogHeaderId { get; set; }
        public string UrlVideoLocation { get; set; }
        public SerialkeyRegister SerialkeyRegister { get; set; }
    }
}
