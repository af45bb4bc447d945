/*
 * Exception types for the document engine; the drawel one hands its unresolved drawel to the base
 * exception.
 */
using System;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument.DocEngine
{
	public class DocEngineException : Exception
	{
		public DocEngineException() : base()
		{}
	}
	public class CannotResolveDrawelException : SrcDrawelException
	{
		public CannotResolveDrawelException(IDrawel drawel) : base(drawel)
		{}
	}
}
