using System;
using System.Runtime.InteropServices;

namespace ScannerWia
{
    /// <summary>
    /// COM interface for the application
    /// </summary>
    /// <see cref="ContractGuids"/>
    [ComVisible(true)]
    [Guid(ContractGuids.ServerInterface)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IScannerWia
    {
        /// <summary>
        /// List all scanner devices connected to this computer
        /// </summary>
        /// <returns>Each found scanner device is an array element, the last element is null.</returns>
        string[] ListScanners();

        /// <summary>
        /// Scan a page from the scanner
        /// </summary>
        /// <param name="scanner">Exact device name, aquire by ListScanners()</param>
        /// <param name="format">One of [ "jpg" ]</param>
        /// <param name="outputPath">Directory where to save file</param>
        /// <param name="fileName">File name without extension</param>
        /// <returns>Each output element is a separately scanned page</returns>
        string[] Scan(string scanner, string format, string outputPath, string fileName);

        /// <summary>
        /// Convert a single image to a single document with one-to-one page mapping
        /// </summary>
        /// <param name="imagePath">Full file path</param>
        /// <param name="pdfPath">Full file path</param>
        void ConvertPDF(string imagePath, string pdfPath);

        /// <summary>
        /// Returns a failure message if one of the other methods fails
        /// </summary>
        string GetErrorText();

        /// <summary>
        /// Get page count since last ConvertPDF
        /// </summary>
        int GetPageCount();
    }
}
