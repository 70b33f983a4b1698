// Part of the OnBarcode replacement: the rotation of the drawn barcode.
namespace OnBarcode.Barcode
{
    public enum Rotate
    {
        Rotate0
    }
}
