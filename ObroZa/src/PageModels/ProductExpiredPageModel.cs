/*
 * Holds the message shown on a product-expired page: Init copies a string passed at navigation
 * into ErrorMessage, which raises a change notification only when the text actually differs.
 */
using System;
using FreshMvvm;
using ObroZa.Models;

namespace ObroZa.PageModels
{
    public class ProductExpiredPageModel : FreshBasePageModel
    {
        private string _errorMessage;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (string.Equals(_errorMessage, value, StringComparison.Ordinal))
                    return;

                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                // A non-string initData throws InvalidCastException here, while null leaves
                // ErrorMessage unset.
                ErrorMessage = (string)initData;
            }
        }
    }
}
