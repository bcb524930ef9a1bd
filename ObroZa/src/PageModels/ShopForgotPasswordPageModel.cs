/*
 * Holds a source URL for a forgot-password page. The value comes from the navigation data passed
 * to Init and is published through change notification for binding.
 */
using System;
using FreshMvvm;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class ShopForgotPasswordPageModel : FreshBasePageModel
    {
        private string _sourceUrl;

        public string SourceUrl
        {
            get => _sourceUrl;
            set
            {
                if (String.Equals(_sourceUrl, value, StringComparison.Ordinal))
                    return;

                _sourceUrl = value;
                RaisePropertyChanged(nameof(SourceUrl));
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Null init data leaves SourceUrl unset; any other object is stored as its ToString
            // result.
            if (initData != null)
                SourceUrl = initData.ToString();
        }
    }
}
