namespace ObroZa.Models
{
    /// <summary>
    /// Request body of the coupon activation route.
    /// </summary>
    public class ActivateCouponCode
    {
        public string CouponCode { get; set; }
    }
}
