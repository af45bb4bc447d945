namespace C1.Win.C1Chart
{
	// compilers
	using System.Collections;
	using System.CodeDom.Compiler;
	using Microsoft.CSharp;
	using System.Reflection;
	using System.Windows.Forms;
	using Microsoft.VisualBasic;

	#region Compiler class...

	/// <summary>
	/// Provides methods and properties that create objects from
	/// function code.
	/// </summary>
	internal class FunctionCompiler
	{

		private System.CodeDom.CodeCompileUnit _compileUnit = new System.CodeDom.CodeCompileUnit();
		private System.CodeDom.CodeNamespace _ns = new System.CodeDom.CodeNamespace("UserFunction");
		private System.CodeDom.CodeMemberMethod _meth = new System.CodeDom.CodeMemberMethod();
		private System.CodeDom.CodeTypeDeclaration _cl = new System.CodeDom.CodeTypeDeclaration("Calculator");
		private System.CodeDom.Compiler.CompilerResults _cr;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public FunctionCompiler()
		{
			this.CreateCodeElements();
		}

		/// <summary>
		/// Created on first use and then cached.
		/// </summary>
		private System.CodeDom.Compiler.ICodeCompiler csCompiler
		{
			get
			{
				if(this._csCompiler == null)
				{
					Microsoft.CSharp.CSharpCodeProvider provider = 
						new Microsoft.CSharp.CSharpCodeProvider();
					this._csCompiler = provider.CreateCompiler();
				}
				return this._csCompiler;
			}
		}
		/// <summary>
		/// C# compiler object.
		/// </summary>
		private System.CodeDom.Compiler.ICodeCompiler _csCompiler = null;

		private System.CodeDom.Compiler.ICodeCompiler vbCompiler
		{
			get
			{
				if(this._vbCompiler == null)
				{
					Microsoft.VisualBasic.VBCodeProvider provider = 
						new Microsoft.VisualBasic.VBCodeProvider();
					this._vbCompiler = provider.CreateCompiler();
				}				
				return this._vbCompiler;
			}
		}
		/// <summary>
		/// Visual Basic compiler.
		/// </summary>
		private System.CodeDom.Compiler.ICodeCompiler _vbCompiler = null;

		private void CreateCodeElements()
		{
			this._compileUnit.Namespaces.Add(this._ns);
			this._ns.Imports.Add(new System.CodeDom.CodeNamespaceImport("System"));
			this._ns.Types.Add(this._cl);
			this._meth.ReturnType = new System.CodeDom.CodeTypeReference(typeof(double));
			this._cl.TypeAttributes = System.Reflection.TypeAttributes.Public;
			this._cl.Members.Add(this._meth);
			this._meth.Attributes = System.CodeDom.MemberAttributes.Public;
			this._meth.Name = "Calculate";
		}

		/// <summary>
		/// Compiles the math instruction code defined in <paramref name="code" />.
		/// </summary>
		/// <param name="language">The targeted language.</param>
		/// <param name="codeType">Defines a function or a class.</param>
		/// <param name="code">The valid math code instruction.</param>
		/// <param name="p1Name">The first parameter name.</param>
		/// <param name="messages">A collection of error messages.</param>
		/// <param name="errorPrefix">Each error message will be preceded by this text.</param>
		/// <param name="isSimpleFunction">If true, the created object will directly implement ISimpleFunction 
		/// without using the CreateCalculator method.</param>
		/// <returns>An created object or Null if a compile error occurs.</returns>
		public object Compile(
			FunctionCodeLanguageEnum language, 
			FunctionCodeTypeEnum codeType, 
			string code, 
			string p1Name, 
			ArrayList messages, 
			string errorPrefix,
			bool isSimpleFunction)
		{
			// get code compiler
			System.CodeDom.Compiler.ICodeCompiler cc = 
				(language == FunctionCodeLanguageEnum.CSharp) ? this.csCompiler : this.vbCompiler;

			// The same class declaration is reused on every call, so base types from a previous
			// compile must be removed before new ones are added.
			this._cl.BaseTypes.Clear();

			if (!isSimpleFunction)
			{
				if (language == FunctionCodeLanguageEnum.CSharp)
					this._cl.BaseTypes.Add(typeof(ISimpleFunction));
				else
				{
					// The VB generator treats the first base type as the inherited class, so
					// Object goes first to make ISimpleFunction an implemented interface.
					this._cl.BaseTypes.Add(typeof(object));
					this._cl.BaseTypes.Add(typeof(ISimpleFunction));
				}
			}

			// Make a code graph from the code fragment.
			System.CodeDom.CodeCompileUnit cunit = this._compileUnit;
			switch(codeType)
			{
				case FunctionCodeTypeEnum.Formula:
				case FunctionCodeTypeEnum.Method:
					// Statements and parameters are cleared because the method object is shared
					// across calls.
					this._meth.Statements.Clear();
					this._meth.Parameters.Clear();
					// The single double parameter takes the caller's name, so the code must refer
					// to it by that name.
					this._meth.Parameters.Add(new System.CodeDom.CodeParameterDeclarationExpression(typeof(double), p1Name));
					this._meth.ImplementationTypes.Clear();
					string codeToUse;
					if (language == FunctionCodeLanguageEnum.CSharp)
						codeToUse = (codeType == FunctionCodeTypeEnum.Formula) ? "return " + code + ";" : code;
					else
					{
						if (!isSimpleFunction)
							this._meth.ImplementationTypes.Add(typeof(ISimpleFunction));
						codeToUse = (codeType == FunctionCodeTypeEnum.Formula) ? "return " + code : code;
					}
					this._meth.Statements.Add(
						new System.CodeDom.CodeExpressionStatement(
						new System.CodeDom.CodeSnippetExpression(codeToUse)));
					break;
				// A unit is compiled as given and is not part of the shared code graph; it must
				// declare UserFunction.Calculator itself.
				case FunctionCodeTypeEnum.Unit:
					if(language == FunctionCodeLanguageEnum.CSharp)
						if (isSimpleFunction)
							cunit = new System.CodeDom.CodeSnippetCompileUnit
								("namespace UserFunction{ " + 
									"public interface ISimpleFunction{double Calculate( double x);}}" +
									code);
						else
							cunit = new System.CodeDom.CodeSnippetCompileUnit
								("using C1.Win.C1Chart;\n" + code);
					else
						if (isSimpleFunction)
							cunit = new System.CodeDom.CodeSnippetCompileUnit(
								"Namespace UserFunction\nInterface ISimpleFunction\n" +
								"Function Calculate(x as double) as double\nEnd Interface\nEnd Namespace\n" +
									code);
						else
							cunit = new System.CodeDom.CodeSnippetCompileUnit
							("imports C1.Win.C1Chart\n" + code);
					break;
			}

			// get compiler parameters
			System.CodeDom.Compiler.CompilerParameters cp;
			// Only non-simple code references this assembly, where ISimpleFunction comes from.
			if (isSimpleFunction)
				cp = new System.CodeDom.Compiler.CompilerParameters(new string[]{"mscorlib.dll"});
			else
				cp = new System.CodeDom.Compiler.CompilerParameters(new string[]{"mscorlib.dll", System.Reflection.Assembly.GetExecutingAssembly().Location});
			cp.GenerateInMemory = true;			// The results will be in memory
			try
			{
				// Do the compilation
				if (cc != null) this._cr = cc.CompileAssemblyFromDom(cp, cunit);
			}
			catch
			{
				// Any exception from the compiler yields null without adding messages.
				return null;
			}

			// check the results
			if (this._cr == null) return null;
			if (this._cr.Errors.Count > 0)
			{
				int n = this._cr.Errors.Count;
				if (messages != null)
					for (int i = 0; i < n; ++i)
						messages.Add(string.Format("{0} {1}", errorPrefix, this._cr.Errors[i].ErrorText));
				return null;
			}

			// create a new instance of the compiled class
			object obj = this._cr.CompiledAssembly.CreateInstance("UserFunction.Calculator");	
			return obj;		
		}

		/// <summary>
		/// Returns compiler error messages.
		/// </summary>
		public string[] ErrorMessages
		{
			get
			{
				// Reads the results of the most recent compile.
				int n = this._cr.Errors.Count;
				string[] messages = new string[n];
				for(int i = 0; i < n; ++i)
					messages[i] = this._cr.Errors[i].ErrorText;
				return messages;
			}
		}
	}
	#endregion
}
