/*
 * Declares opening a PDF viewer for a file path, with or without its Product.
 */
using ObroZa.Models;

namespace ObroZa.Contracts
{
    public interface IPdfService
    {
        void OpenPdfViewer(string filePath, Product product);

        void OpenPdfViewer(string filePath);
    }
}
