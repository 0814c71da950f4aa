/*
 * Shapes of the search answers. A product search gives seller rows plus sale quantities per date
 * for a graph, and a competitor search gives rows that also carry the item id. Prices, sales and
 * feedback scores are kept as strings.
 */
using System.Collections.Generic;

namespace TormeVia.Models
{
    public class ProductSearchModel
    {
        public List<SellerInfo> SellerInfo { get; set; }
        public List<LineGraph> LineGraph { get; set; }
    }

    public class SellerInfo
    {
        public string Title { get; set; }
        public string Images { get; set; }
        public string CurrentPrice { get; set; }
        public string Sales { get; set; }
        public string Location { get; set; }
        public string SellerName { get; set; }
        public string FeedBackScore { get; set; }
    }

    public class CompetitorData : SellerInfo
    {
        public string ItemID { get; set; }
    }

    public class LineGraph
    {
        public string Date { get; set; }
        public int QuantityPurchased { get; set; }
    }

    public class CompetitorSearchModel
    {
        public List<CompetitorData> data { get; set; }
    }
}
