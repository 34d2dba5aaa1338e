/*
 * Holds one sales line: id, title, name, weight and price totals, unit cost, quantity, sales code,
 * and a sale date kept as a string, so no date parsing happens here.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class SalesItemViewModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public decimal TotalWeight { get; set; }
        public decimal TotalPrice { get; set; }

        public string Name { get; set; }
        public decimal Cost { get; set; }
        public int Quantity { get; set; }
        public string SalesCode { get; set; }
        public string salesDate { get; set; }
    }
}
