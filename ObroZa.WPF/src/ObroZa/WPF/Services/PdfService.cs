/*
 * Opens PDFs in a new MainWindows viewer, shown non-modally, either with a product's id and item
 * count or with only a file path.
 */
using ObroZa.Models;
using System.Windows;
using Application = System.Windows.Application;

namespace ObroZa.WPF.Services
{
    public class PdfService : Contracts.IPdfService
    {

        public void OpenPdfViewer(string filePath, Product product)
        {

            Pages.MainWindows viewer = new(filePath, product.Id, product.TotalItems, "Test");
            viewer.Show();
        }

        public void OpenPdfViewer(string filePath)
        {
            Pages.MainWindows viewer = new(filePath);
            viewer.Show();
        }
    }
}
