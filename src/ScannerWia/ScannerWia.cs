/*
 * Scans feeder sheets to numbered JPEG files and converts a possibly multi-page image into a PDF,
 * behind COM calls that don't throw. Each public call clears errorText first and, on failure,
 * stores the exception message and returns null where it has a result. ConvertPDF returns nothing,
 * so callers read GetErrorText and GetPageCount after it. Scanners are matched by their WIA Name
 * property.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using WIA;

namespace ScannerWia
{
    [ComVisible(true)]
    [Guid(ContractGuids.ServerClass)]
    public class ScannerWia : IScannerWia
    {
        const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
        /// <summary>
        /// 0x80210003 exceeds int.MaxValue, so unchecked keeps its bits as the negative int that
        /// COMException.ErrorCode carries.
        /// </summary>
        const int WIA_ERROR_PAPER_EMPTY = unchecked((int)0x80210003);

        string errorText = "";
        /// <summary>
        /// Only ConvertPDF sets this, and only after the PDF is saved, so a failed conversion
        /// leaves 0.
        /// </summary>
        int pageCount;

        public ScannerWia()
        {
        }

        public string[] ListScanners()
        {
            errorText = "";
            try
            {
                List<string> names = Scanners().ConvertAll(Name);
                // A trailing null ends the list, so with two scanners the array has three entries.
                names.Add(null);
                return names.ToArray();
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
                return null;
            }
        }

        public string[] Scan(string scanner, string format, string outputPath, string fileName)
        {
            errorText = "";
            try
            {
                if (format != "jpg")
                    throw new ArgumentException("Unsupported format: " + format);
                DeviceInfo device = Scanners().Find(info => Name(info) == scanner);
                if (device == null)
                    throw new ArgumentException("Scanner not found: " + scanner);
                Item item = device.Connect().Items[1];
                List<string> pages = new List<string>();
                while (true)
                {
                    ImageFile image;
                    try
                    {
                        image = (ImageFile)item.Transfer(wiaFormatJPEG);
                    }
                    catch (COMException ex) when (ex.ErrorCode == WIA_ERROR_PAPER_EMPTY)
                    {
                        // An empty feeder is the normal end of a scan. If the feeder is empty at
                        // the first transfer, the result is an empty array, not null, with no
                        // error text.
                        return pages.ToArray();
                    }
                    // Numbering follows the pages already saved, so fileName "page" gives
                    // page_1.jpg, then page_2.jpg. Files saved before a later failure stay on
                    // disk.
                    string path = Path.Combine(outputPath, fileName + "_" + (pages.Count + 1) + ".jpg");
                    image.SaveFile(path);
                    pages.Add(path);
                }
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
                return null;
            }
        }

        public void ConvertPDF(string imagePath, string pdfPath)
        {
            errorText = "";
            pageCount = 0;
            try
            {
                using (Image image = Image.FromFile(imagePath))
                using (PdfDocument document = new PdfDocument())
                {
                    // For a multi-page TIFF the first frame dimension holds its pages; a
                    // single-frame image gives a count of 1.
                    FrameDimension pages = new FrameDimension(image.FrameDimensionsList[0]);
                    int count = image.GetFrameCount(pages);
                    for (int i = 0; i < count; i++)
                    {
                        image.SelectActiveFrame(pages, i);
                        MemoryStream png = new MemoryStream();
                        // Each frame is re-encoded as PNG in memory so PDFsharp can load it. The
                        // page is sized to the image, so drawing it at the origin fills the page
                        // exactly.
                        image.Save(png, ImageFormat.Png);
                        using (XImage picture = XImage.FromStream(png))
                        {
                            PdfPage page = document.AddPage();
                            page.Width = XUnit.FromPoint(picture.PointWidth);
                            page.Height = XUnit.FromPoint(picture.PointHeight);
                            XGraphics.FromPdfPage(page).DrawImage(picture, 0, 0);
                        }
                    }
                    document.Save(pdfPath);
                    pageCount = count;
                }
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
            }
        }

        public string GetErrorText()
        {
            return errorText;
        }

        public int GetPageCount()
        {
            return pageCount;
        }

        /// <summary>
        /// Only scanner-type devices are kept, so other WIA devices never show in the list or match
        /// a Scan name.
        /// </summary>
        static List<DeviceInfo> Scanners()
        {
            List<DeviceInfo> scanners = new List<DeviceInfo>();
            foreach (DeviceInfo info in new DeviceManager().DeviceInfos)
                if (info.Type == WiaDeviceType.ScannerDeviceType)
                    scanners.Add(info);
            return scanners;
        }

        static string Name(DeviceInfo info)
        {
            return info.Properties["Name"].get_Value().ToString();
        }
    }
}
