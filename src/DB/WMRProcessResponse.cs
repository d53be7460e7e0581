namespace Valmebex.Logger.XiLog.Wmr.DB
{
	/// <summary>
	/// The outcome of a job on the WMR logger.
	/// </summary>
	public enum WMRProcessResponse
	{
		/// <summary>The job failed (e.g. no logger on the port).</summary>
		WMR_FAIL
	}
}
