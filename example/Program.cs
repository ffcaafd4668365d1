/*
 * Runs one action chosen by the first argument and prints what it returns. The scanner reports
 * failures through GetErrorText rather than exceptions, so that text is checked after every run.
 * For pdf, the page count is read only after ConvertPDF has set it.
 */
using System;
using ScannerWia;
using ZxingBarcode;

// Does the COM host's part: creates both components, holds them by their interfaces and calls one method a run.
class Program
{
    static void Main(string[] args)
    {
        IScannerWia scanner = new ScannerWia.ScannerWia();
        IZxingNetCoreClass barcode = new ZxingNetCoreClass();
        switch (args[0])
        {
            case "list":
                Print(scanner.ListScanners());
                break;
            case "scan":
                Print(scanner.Scan(args[1], args[2], args[3], args[4]));
                break;
            case "pdf":
                scanner.ConvertPDF(args[1], args[2]);
                Console.WriteLine(scanner.GetPageCount());
                break;
            case "read":
                Console.WriteLine(barcode.ReadBarcode(args[1]));
                break;
            case "generate":
                Console.WriteLine(barcode.BarcodeGenerate(args[1], args[2], int.Parse(args[3]), int.Parse(args[4]), int.Parse(args[5]), bool.Parse(args[6]), int.Parse(args[7])));
                break;
        }
        if (scanner.GetErrorText() != "")
            Console.WriteLine("Error: " + scanner.GetErrorText());
    }

    /// <summary>
    /// A null array means the call failed. The null that ends ListScanners' array joins as empty
    /// text, which leaves a trailing blank line.
    /// </summary>
    static void Print(string[] lines)
    {
        if (lines != null)
            Console.WriteLine(string.Join(Environment.NewLine, lines));
    }
}
