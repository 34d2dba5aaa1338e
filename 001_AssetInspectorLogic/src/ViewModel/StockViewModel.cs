/*
 * Holds one stock line: id, title, name, cost, and a decimal quantity whose unit is kept as a
 * separate string.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class StockViewModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public decimal Quantity { get; set; }
        public string QuantityUnit { get; set; }

        public string Name { get; set; }
        public decimal Cost { get; set; }
    }
}
