/*
 * Checks the barcode component through files: generated images must read back to the same text, a
 * blank image reads as empty, and failures come back as returned text.
 */
using System.Drawing;
using System.IO;
using Xunit;
using ZxingBarcode;

public class BarcodeTests
{
    readonly IZxingNetCoreClass barcode = new ZxingNetCoreClass();
    /// <summary>
    /// xUnit builds a new instance per test, so each test writes into its own random temp folder.
    /// </summary>
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    [Fact]
    public void GeneratesQrCodeThatReadsBack()
    {
        string file = Path.Combine(folder, "qr.png");
        // The call signals success by returning the same path that was passed in.
        Assert.Equal(file, barcode.BarcodeGenerate("hello QR", file, 12, 200, 200, false, 2));
        Assert.Equal("hello QR", barcode.ReadBarcode(file));

        string oneD = Path.Combine(folder, "1d.png");
        Assert.Equal(oneD, barcode.BarcodeGenerate("hello 1D", oneD, 22, 100, 300, false, 10));
        Assert.Equal("hello 1D", barcode.ReadBarcode(oneD));
    }

    [Fact]
    public void ReadsCode128AndNothingAndMissingFile()
    {
        string file = Path.Combine(folder, "code128.png");
        barcode.BarcodeGenerate("ABC-123", file, 5, 100, 300, false, 10);
        Assert.Equal("ABC-123", barcode.ReadBarcode(file));

        string blank = Path.Combine(folder, "blank.png");
        using (Bitmap image = new Bitmap(100, 100))
        {
            Graphics.FromImage(image).Clear(Color.White);
            image.Save(blank);
        }
        Assert.Equal("", barcode.ReadBarcode(blank));

        string missing = Path.Combine(folder, "missing.png");
        Assert.Contains("missing.png", barcode.ReadBarcode(missing));
    }

    [Fact]
    public void RefusesTextItsFormatCannotEncode()
    {
        string file = Path.Combine(folder, "ean.png");
        string result = barcode.BarcodeGenerate("letters", file, 8, 100, 300, false, 10);
        // If the format can't encode the text, the call returns something other than the path and
        // writes no file.
        Assert.NotEqual(file, result);
        Assert.False(File.Exists(file));
    }
}
