// Stand-in for the com.google.zxing port the scanner was written against: its names, handed on to
// ZXing.Net. decode throws when no code is found, as that port did.
namespace com.google.zxing
{
    public class RGBLuminanceSource : ZXing.RGBLuminanceSource
    {
        public RGBLuminanceSource(byte[] d, int W, int H, bool Is8Bit) : base(d, W, H, Is8Bit ? BitmapFormat.Gray8 : BitmapFormat.RGB24) { }
    }

    public class BinaryBitmap
    {
        internal ZXing.BinaryBitmap mBitmap;
        public BinaryBitmap(common.HybridBinarizer binarizer) { mBitmap = new ZXing.BinaryBitmap(binarizer.mBinarizer); }
    }

    public class Result
    {
        public string Text;
    }

    /// <summary>Created by the scanner and not used further.</summary>
    public class MultiFormatReader { }
}

namespace com.google.zxing.common
{
    public class HybridBinarizer
    {
        internal ZXing.Common.HybridBinarizer mBinarizer;
        public HybridBinarizer(ZXing.LuminanceSource source) { mBinarizer = new ZXing.Common.HybridBinarizer(source); }
    }
}

namespace com.google.zxing.qrcode
{
    public class QRCodeReader
    {
        public Result decode(BinaryBitmap image)
        {
            ZXing.Result found = new ZXing.QrCode.QRCodeReader().decode(image.mBitmap);
            if (found == null) throw new ZXing.ReaderException("No QR code found");
            return new Result { Text = found.Text };
        }
    }
}

namespace com.google.zxing.client.result { }
