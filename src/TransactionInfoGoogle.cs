// A purchase through Google billing, with the store's details of its sku.
public class TransactionInfoGoogle : TransactionInfo
{
	public GoogleSkuInfo SKUInfo { get; set; }
}
