/*
 * Drives ScannerWia against device folders made on the fly under WIA_STUB_DEVICES, plus a TIFF
 * beside the test binaries, and checks its results and error text.
 */
using System;
using System.Drawing;
using System.IO;
using PdfSharp.Pdf.IO;
using ScannerWia;
using Xunit;

public class ScannerWiaTests
{
    readonly IScannerWia scanner = new ScannerWia.ScannerWia();
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    // A stand-in scanner: a folder of sheets under WIA_STUB_DEVICES.
    void AddScanner(string name, int sheets)
    {
        string device = Directory.CreateDirectory(Path.Combine(folder, "devices", name)).FullName;
        for (int i = 1; i <= sheets; i++)
            new Bitmap(30, 20).Save(Path.Combine(device, "sheet" + i + ".png"));
        // The variable is process-wide and points at this test's own folder, so scanners added in
        // one test accumulate there. xUnit runs one class's tests one after another, so the tests
        // don't race over the variable.
        Environment.SetEnvironmentVariable("WIA_STUB_DEVICES", Path.Combine(folder, "devices"));
    }

    [Fact]
    public void ListsScannersThenNull()
    {
        AddScanner("Flatbed", 0);
        AddScanner("Feeder", 1);
        string[] names = scanner.ListScanners();
        // The three entries are two scanners plus the terminating null; Flatbed counts even with
        // an empty feeder. Directory order isn't fixed, so the names are checked with Contains and
        // only the null's position is asserted.
        Assert.Equal(3, names.Length);
        Assert.Contains("Flatbed", names);
        Assert.Contains("Feeder", names);
        Assert.Null(names[2]);
    }

    [Fact]
    public void ScansEverySheetToItsOwnJpeg()
    {
        AddScanner("Feeder", 2);
        string[] pages = scanner.Scan("Feeder", "jpg", folder, "page");
        Assert.Equal(2, pages.Length);
        Assert.NotEqual(pages[0], pages[1]);
        // Every JPEG starts with the bytes FF D8, so this proves each PNG sheet was re-encoded as
        // JPEG.
        foreach (string page in pages)
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new ArraySegment<byte>(File.ReadAllBytes(page), 0, 2));
    }

    [Fact]
    public void ScanRefusesUnknownScannerAndFormat()
    {
        AddScanner("Feeder", 1);
        Assert.Null(scanner.Scan("Other", "jpg", folder, "page"));
        Assert.Contains("Other", scanner.GetErrorText());
        Assert.Null(scanner.Scan("Feeder", "png", folder, "page"));
        Assert.Contains("png", scanner.GetErrorText());
    }

    [Fact]
    public void ConvertsEveryPageOfATiff()
    {
        string pdf = Path.Combine(folder, "out.pdf");
        // The TIFF is looked up in the test binaries' folder, so the build must copy it there.
        scanner.ConvertPDF(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "two-pages.tif"), pdf);
        Assert.Equal("", scanner.GetErrorText());
        Assert.Equal(2, scanner.GetPageCount());
        Assert.Equal(2, PdfReader.Open(pdf, PdfDocumentOpenMode.Import).PageCount);
    }

    [Fact]
    public void ConvertOfMissingImageSetsErrorText()
    {
        scanner.ConvertPDF(Path.Combine(folder, "missing.jpg"), Path.Combine(folder, "out.pdf"));
        Assert.Contains("missing.jpg", scanner.GetErrorText());
        Assert.Equal(0, scanner.GetPageCount());
    }
}
