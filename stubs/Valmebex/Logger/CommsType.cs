// Stand-in for the maker's logger library (Valmebex.Logger): how a logger is reached.
namespace Valmebex.Logger
{
	/// <summary>
	/// How a logger is reached: over the serial cable, or by text message (GSM or Internet).
	/// </summary>
	public enum CommsType
	{
		Serial,
		GSM,
		Internet
	}
}
