/*
 * Declares the COM interface for the barcode component. InterfaceIsIUnknown exposes it as a
 * vtable-only interface, so clients call it through early binding rather than through IDispatch.
 */
using System;
using System.Runtime.InteropServices;
using ZXing;
using ZXing.QrCode;
using ZXing.Common;

namespace ZxingBarcode {
    [ComVisible(true)]
    [Guid(ContractGuids.ServerInterface)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IZxingNetCoreClass
    {
        string ReadBarcode(string imageName);
        string BarcodeGenerate(string source, string outputFile, int inFormat, int height, int width, bool pureBarcode, int margin);

	}

}
