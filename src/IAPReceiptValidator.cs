/*
 * Puts the receipt, the sku and the platform name into the request Data, and sends them with
 * Connect. It then reads the server's reply into Valid and ServerCode and hands itself to
 * m_call_finished.
 */
using System;
using System.Collections;

// Asks the data portal whether a store receipt is genuine; m_call_finished gets this validator back.
public class IAPReceiptValidator : GCServerCall
{
	public enum Platforms
	{
		Google,
		Amazon,
	}

	public TransactionInfo TransactionInfo { get; private set; }
	public bool Valid { get; private set; }
	public int ServerCode { get; private set; }

	public IAPReceiptValidator(string receipt, string sku, TransactionInfo transaction_info, Platforms platform)
	{
		TransactionInfo = transaction_info;
		Data["receipt"] = receipt;
		Data["sku"] = sku;
		// ToString yields the enum member name, "Google" or "Amazon".
		Data["platform"] = platform.ToString();
	}

	public bool validate()
	{
		return Connect();
	}

	protected override void process_server_response(Hashtable ret_data)
	{
		Hashtable data = ret_data[DATA_KEY] as Hashtable;
		// Success counts only when the value is a boxed bool equal to true; any other type is
		// treated as failure.
		bool success = ret_data[SUCCESS_KEY] is bool && (bool)ret_data[SUCCESS_KEY];

		// On success the code comes from the data table, or 0 when it is absent; on failure it
		// comes from the top level, or int.MinValue when none is given.
		if (success)
			ServerCode = data != null && data.ContainsKey(ERROR_CODE) ? Convert.ToInt32(data[ERROR_CODE]) : 0;
		else
			ServerCode = ret_data.ContainsKey(ERROR_CODE) ? Convert.ToInt32(ret_data[ERROR_CODE]) : int.MinValue;

		// Valid needs success, a data table, and a boxed bool true under "valid".
		Valid = success && data != null && data["valid"] is bool && (bool)data["valid"];

		if (m_call_finished != null)
			m_call_finished(this);
	}
}
