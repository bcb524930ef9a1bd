using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms.WPF
{
    /// <summary>
    /// Represents a class that used to localize the static text available in SfListView.
    /// </summary>
    internal static class SfListViewResources
    {
        /// <summary>
        /// Gets or sets the <see cref="ResourceManager"/> value that allows to get the culture based localized strings.
        /// </summary>
        internal static ResourceManager ResourceManager { get; set; }

        /// <summary>
        /// Always reads the current UI culture at call time, so a culture change takes effect on
        /// the next lookup without any reset.
        /// </summary>
        internal static CultureInfo Culture
        {
            get
            {
                return CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Gets the text that is used as load more text in mobile and desktop platform to fetch the data as per the Load More action.
        /// </summary>
        /// <value>The text that is used in some language as "Load More" text that allows to fetch the data as per the Load More action.</value>
        /// <remarks>
        /// By default the <see cref="LoadMoreText"/> values is "Load More".
        /// </remarks>
        internal static string LoadMoreText
        {
            // GetString turns both a missing entry and an empty string into null, so the English
            // default is used in either case.
            get { return GetString(Culture, "Load_More") ?? "Load More"; }
        }

        /// <summary>
        /// Support the Xamarin.Forms file path to get the culture based localized strings.
        /// </summary>        
        /// <param name="culture"> get the Culture from the devices.</param>
        /// <param name="text"> provided text for the loadmore.</param>
        internal static string GetString(CultureInfo culture, String text)
        {
            // Stays empty if the lookup throws, which the check below maps to null.
            string result = string.Empty;

            try
            {
                // The null-conditional yields null when SetResource has not run or found no
                // manager, so lookups before setup return null rather than throwing.
                result = ResourceManager?.GetString(text, culture);
            }
            catch (MissingManifestResourceException)
            {
                //The Resource file name should be match with "Syncfusion.SfListView.XForms.xxx.resx" or "Syncfusion.SfListView.XForms.xxx.resw" with language specific culture name.
                //For Example : Syncfusion.SfListView.XForms.ar-AE.resx  despite Xamarin.Forms, following it PCL naming convention for bug fixes, and also should be match the defined check resource manager name exactly used to check and load the resource file.

            }
            // Empty and null are treated alike, so callers only ever get a non-empty string or
            // null.
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Return the resource manager name with the file name will be appended. So the resource file name provided to the application will be identified.
        /// For Example : Assembly name will be the appended to the file name for PCL app. Hence assembly for PCL appliaction can not be created at run time. hence Assembly.FullName or assembly name not appended to the manager name.        
        /// </summary>
        internal static void SetResource()
        {
            // Without a running Forms application there is no app assembly to search, so the
            // manager stays unset and every lookup falls back to defaults.
            if (Application.Current == null)
                return;

            // The app's own assembly is used so that resource files shipped with the app, not with
            // this library, are found.
            var assemblyofApp = Application.Current.GetType().GetTypeInfo().Assembly;

            var managerResource = new ResourceManager(string.Format("{0}.Resources.Syncfusion.SfListView.XForms", assemblyofApp.FullName.Split(',')[0]), assemblyofApp);
            // A manager assigned through ListViewResourceManager.Manager takes precedence over the
            // one built from the app assembly.
            SfListViewResources.ResourceManager = Syncfusion.ListView.XForms.ListViewResourceManager.Manager ?? managerResource;
        }
    }
}
