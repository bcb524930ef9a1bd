/*
 * Carries a confirmed customer's ids and phone parts, joined for display.
 */
namespace ObroZa.NopModels
{
    using System;

    public class ConfirmedCustomerAndPhoneNumber
    {
        public int CustomerId { get; set; }

        public Guid CustomerGuid { get; set; }

        public string CallingCode { get; set; }

        public string PhoneNumber { get; set; }

        public string PhoneNumberWithCallingCode
        {
            get
            {
                // CallingCode "+44" and PhoneNumber "7000" give "+44 7000"; a null part formats as
                // empty.
                return string.Format("{0} {1}", this.CallingCode, this.PhoneNumber);
            }
        }
    }
}
