namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Marks a control that locates its own assembly (for licensing and versions).
	/// </summary>
	public interface IAssemblyLocator
	{
	}

	/// <summary>
	/// Marks a chart that can be printed.
	/// </summary>
	public interface IPrintableChart
	{
	}
}
