// Part of the OnBarcode replacement: the unit of the size properties of Linear.
namespace OnBarcode.Barcode
{
    public enum UnitOfMeasure
    {
        PIXEL
    }
}
