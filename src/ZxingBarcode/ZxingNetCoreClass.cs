/*
 * Exposes barcode reading and writing to COM clients through ZXing.Net and System.Drawing bitmaps.
 * ReadBarcode loads an image file, scans it for any of 21 formats and returns the decoded text.
 * BarcodeGenerate maps an integer code to a format, renders the text to a bitmap and saves it to a
 * file. The class has no fields, so calls share no state. Both methods return an exception's
 * message as their string result instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace ZxingBarcode
{

	[ComVisible(true)]
	[Guid(ContractGuids.ServerClass)]
	public class ZxingNetCoreClass : IZxingNetCoreClass
    {

        /// <summary>
        /// A public parameterless constructor, which COM activation needs in order to create the
        /// class.
        /// </summary>
        public ZxingNetCoreClass()
        {
        }

        /// <summary>
        /// Returns the decoded text, an empty string if no barcode is found, or the exception
        /// message if loading or decoding fails.
        /// </summary>
        public string ReadBarcode(string imageName)
        {
            try
            {
					// These formats follow the same order as BarcodeGenerate's codes 1 to 21, so
					// list index n minus one matches code n. Decode looks only for the formats in
					// this list.
					List<BarcodeFormat> formatList = new List<BarcodeFormat>();
					formatList.Add(BarcodeFormat.AZTEC);
					formatList.Add(BarcodeFormat.CODABAR);
					formatList.Add(BarcodeFormat.CODE_39);
					formatList.Add(BarcodeFormat.CODE_93);
					formatList.Add(BarcodeFormat.CODE_128);
					formatList.Add(BarcodeFormat.DATA_MATRIX);
					formatList.Add(BarcodeFormat.EAN_8);
					formatList.Add(BarcodeFormat.EAN_13);
					formatList.Add(BarcodeFormat.ITF);
					formatList.Add(BarcodeFormat.MAXICODE);
					formatList.Add(BarcodeFormat.PDF_417);
					formatList.Add(BarcodeFormat.QR_CODE);
					formatList.Add(BarcodeFormat.RSS_14);
					formatList.Add(BarcodeFormat.RSS_EXPANDED);
					formatList.Add(BarcodeFormat.UPC_A);
					formatList.Add(BarcodeFormat.UPC_E);
					formatList.Add(BarcodeFormat.UPC_EAN_EXTENSION);
					formatList.Add(BarcodeFormat.MSI);
					formatList.Add(BarcodeFormat.PLESSEY);
					formatList.Add(BarcodeFormat.IMB);
					formatList.Add(BarcodeFormat.PHARMA_CODE);

					// AutoRotate, TryHarder and TryInverted make the reader also try rotated and
					// inverted versions of the image and spend more effort. This trades speed for
					// a better chance of a successful read.
					BarcodeReader barcodeReader = new BarcodeReader
					{
						AutoRotate = true

					};
					barcodeReader.Options.PossibleFormats = formatList;
					barcodeReader.Options.TryHarder = true;
					barcodeReader.TryInverted = true;
					// The cast expects the file to load as a bitmap. A missing or unreadable file
					// throws, and the catch block handles it.
					Bitmap source = (Bitmap)Image.FromFile(imageName);
					var barcodeResult = barcodeReader.Decode(source);
					// Disposing the bitmap right after Decode releases the lock that
					// Image.FromFile holds on the image file.
					source.Dispose();

				// A null result means none of the listed formats was found. That case returns an
				// empty string rather than an error message.
				if (barcodeResult == null)
				{
					return "";

				}
				else
				{
					return barcodeResult.Text;
				}

			}
			catch (Exception ex)
            {
                // Any exception becomes the return value, so the COM caller receives its message
                // in place of barcode text.
                return ex.Message;
            }
        }

        /// <summary>
        /// Encodes source as a barcode image, saves it to outputFile and returns that path on
        /// success, or the exception message on failure.
        /// </summary>
        public string BarcodeGenerate(string source, string outputFile, int inFormat, int height, int width, bool pureBarcode, int margin)
        {
            try
            {

                BarcodeWriter bw = new BarcodeWriter();

                // inFormat picks the symbology by number: for example, 12 gives QR_CODE, and both
                // 5 and 22 give CODE_128. Any other number leaves Format as a new BarcodeWriter
                // has it.
                switch (inFormat)
                {
                    case 1:
                        bw.Format = ZXing.BarcodeFormat.AZTEC;
                        break;
                    case 2:
                        bw.Format = ZXing.BarcodeFormat.CODABAR;
                        break;
                    case 3:
                        bw.Format = ZXing.BarcodeFormat.CODE_39;
                        break;
                    case 4:
                        bw.Format = ZXing.BarcodeFormat.CODE_93;
                        break;
                    case 5:
                        bw.Format = ZXing.BarcodeFormat.CODE_128;
                        break;
                    case 6:
                        bw.Format = ZXing.BarcodeFormat.DATA_MATRIX;
                        break;
                    case 7:
                        bw.Format = ZXing.BarcodeFormat.EAN_8;
                        break;
                    case 8:
                        bw.Format = ZXing.BarcodeFormat.EAN_13;
                        break;
                    case 9:
                        bw.Format = ZXing.BarcodeFormat.ITF;
                        break;
                    case 10:
                        bw.Format = ZXing.BarcodeFormat.MAXICODE;
                        break;
                    case 11:
                        bw.Format = ZXing.BarcodeFormat.PDF_417;
                        break;
                    case 12:
                        bw.Format = ZXing.BarcodeFormat.QR_CODE;
                        break;
                    case 13:
                        bw.Format = ZXing.BarcodeFormat.RSS_14;
                        break;
                    case 14:
                        bw.Format = ZXing.BarcodeFormat.RSS_EXPANDED;
                        break;
                    case 15:
                        bw.Format = ZXing.BarcodeFormat.UPC_A;
                        break;
                    case 16:
                        bw.Format = ZXing.BarcodeFormat.UPC_E;
                        break;
                    case 17:
                        bw.Format = ZXing.BarcodeFormat.UPC_EAN_EXTENSION;
                        break;
                    case 18:
                        bw.Format = ZXing.BarcodeFormat.MSI;
                        break;
                    case 19:
                        bw.Format = ZXing.BarcodeFormat.PLESSEY;
                        break;
                    case 20:
                        bw.Format = ZXing.BarcodeFormat.IMB;
                        break;
                    case 21:
                        bw.Format = ZXing.BarcodeFormat.PHARMA_CODE;
                        break;
									case 22:
										bw.Format = ZXing.BarcodeFormat.CODE_128;//a writer encodes one format: CODE_128 takes any text
										break;
								 

							}
                // Height and Width are in pixels. PureBarcode sets whether the content text is
                // left out under the bars, and Margin sets the quiet zone around the code.
                bw.Options = new EncodingOptions
                {
                    Height = height,
                    Width = width,
                    PureBarcode = pureBarcode,
                    Margin = margin
                };
                // Write encodes source into a Bitmap. Content the chosen format cannot encode,
                // such as letters for EAN_13, throws, and the catch block returns its message.
                var result = bw.Write(source);
                result.Save(outputFile);
                // Returning the same path it was given lets the caller detect success by comparing
                // the result with outputFile.
                return outputFile;

            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

    }
}
