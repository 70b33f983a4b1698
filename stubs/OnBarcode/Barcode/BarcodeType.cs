// Part of the OnBarcode replacement: the barcode symbologies the project draws.
namespace OnBarcode.Barcode
{
    public enum BarcodeType
    {
        CODE128
    }
}
