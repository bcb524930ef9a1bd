using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.CustomControls
{
    /// <summary>
    /// Custom content view for displaying web pages.
    /// </summary>
    #region Hybrid Web View For Commerce
    public class HybridWebViewForCommerce : WebView
    {
        #region Constant Fields

        /// <summary>
        /// Uri bindable property.
        /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(propertyName: "Uri",
                                    returnType: typeof(string),
                                    declaringType: typeof(HybridWebViewForCommerce),
                                    defaultValue: default(string),
                                    defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Remember url bindable property.
        /// </summary>
        public static readonly BindableProperty RememberUrlProperty =
            BindableProperty.Create(propertyName: "RememberUrl",
                                    returnType: typeof(bool),
                                    declaringType: typeof(HybridWebViewForCommerce),
                                    defaultValue: default(bool),
                                    defaultBindingMode: BindingMode.TwoWay);

        #endregion

        #region Private Fields

        /// <summary>
        /// Action to be performed.
        /// </summary>
        private Action<string> action;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Uri of the web page.
        /// </summary>
        public string Uri
        {
            get
            {
                return (string)GetValue(UriProperty);
            }

            set
            {
                // Ordinal comparison means a change of letter case alone counts as a new value and
                // is stored and raised again.
                if (!string.Equals(this.Uri, value, StringComparison.Ordinal))
                {
                    // SetValue already raises a change notice for the bindable property, so the
                    // later call raises "Uri" a second time.
                    SetValue(UriProperty, value);
                    OnPropertyChanged("Uri");
                    return;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether to remember url or not.
        /// </summary>
        public bool RememberUrl
        {
            get
            {
                return (bool)GetValue(RememberUrlProperty);
            }

            set
            {
                // Setting the same flag again does nothing and raises no notice.
                if (this.RememberUrl != value)
                {
                    SetValue(RememberUrlProperty, value);
                    OnPropertyChanged("RememberUrl");
                    return;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers the action to be performed.
        /// </summary>
        /// <param name="callback">Action to be registered.</param>
        public void RegisterAction(Action<string> callback)
        {
            // Only one callback is held at a time; registering again replaces the earlier one.
            this.action = callback;
        }

        /// <summary>
        /// Cleans up the action to be performed.
        /// </summary>
        public void Cleanup()
        {
            // After this, InvokeAction drops every message until a new callback is registered.
            this.action = null;
        }

        /// <summary>
        /// Invokes the action to be performed.
        /// </summary>
        /// <param name="data">Data to be passed.</param>
        public void InvokeAction(string data)
        {
            // Messages that arrive before registration or after cleanup, and null data, are
            // dropped quietly.
            if (action == null || data == null)
            {
                return;
            }

            // On iOS the callback runs at once on the calling thread, with no switch to the main
            // thread.
            if (Device.RuntimePlatform == Device.iOS)
            {
                action(data);
                return;
            }

            // On any platform not named here the message is dropped and the callback never runs.
            if (Device.RuntimePlatform != Device.Android &&
                Device.RuntimePlatform != Device.UWP &&
                Device.RuntimePlatform != Device.macOS &&
                Device.RuntimePlatform != Device.WPF)
            {
                return;
            }

            if (MainThread.IsMainThread)
            {
                action(data);
            }
            else
            {
                // The lambda reads the field when it runs, so a Cleanup that happens first can
                // leave it null at that point.
                MainThread.BeginInvokeOnMainThread(() => action?.Invoke(data));
            }
        }
        #endregion
    }
    #endregion
}
