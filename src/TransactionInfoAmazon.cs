// A purchase through Amazon billing.
public class TransactionInfoAmazon : TransactionInfo
{
}
