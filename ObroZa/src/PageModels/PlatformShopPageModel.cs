/*
 * Sets the shop page address. The constructor fills a format string with a resource value and a
 * GUID taken from the settings service, and ReverseInit builds it again from a different pair of
 * resources each time a page returns here.
 */
using System;
using FreshMvvm;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
	public class PlatformShopPageModel : FreshBasePageModel
	{
		private string sourceUrl;

		public string SourceUrl
		{
			get
			{
				return this.sourceUrl;
			}
			set
			{
				if (string.Equals(this.sourceUrl, value, StringComparison.Ordinal))
				{
					return;
				}
				this.sourceUrl = value;
				this.RaisePropertyChanged(PropertyNames.Get(11950));
			}
		}

		private readonly ISettingsService settingsService;

		public PlatformShopPageModel(ISettingsService settingsService)
		{
			this.settingsService = settingsService;
			// Setting the address in the constructor gives the page a value before it is first
			// shown.
			this.SourceUrl = String.Format(StringResources.Get(14982),
				StringResources.Get(15082),
				GuidProvider.Get(this.settingsService));
		}

		public override void ReverseInit(object returnedData)
		{
			base.ReverseInit(returnedData);
			// This replaces the address from the constructor each time, even when returnedData is
			// null.
			this.SourceUrl = string.Format(StringResources.Get(15049),
				StringResources.Get(14893),
				GuidProvider.Get(this.settingsService));
		}
	}
}
