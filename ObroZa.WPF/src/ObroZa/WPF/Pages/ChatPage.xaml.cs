/*
 * Shows the web chat for a user and product in a window, keeping AppSettings.ChatV2Opened true
 * while it is open.
 */
using ObroZa.Models;
using System;
using System.Windows;


namespace ObroZa.WPF.Pages
{
    public partial class ChatPage : Window
    {
        public ChatPage(string productId, string userId)
        {
            InitializeComponent();            
            AppSettings.ChatV2Opened = true;
            // An empty userId leaves that path segment blank.
            webView2.Source = new Uri($"https://portal.example/chat/#/home/chat/{userId}/{productId}");
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            AppSettings.ChatV2Opened = false;

            base.OnClosing(e);
        } 
    }
}
