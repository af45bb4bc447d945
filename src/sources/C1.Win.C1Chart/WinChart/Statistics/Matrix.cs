namespace C1.Win.C1Chart
{
	internal class MatrixSolver
	{
	}
}
