namespace C1.Win.C1Chart
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.CodeDom.Compiler;
	using System.CodeDom;
	using System.Reflection;

	/// <summary>
	/// Enum uses to determine the code kind.
	/// </summary>
	public enum FunctionCodeTypeEnum
	{
		Expr = 0,
		Statements = 1,
		Unit = 2
	};

	/// <summary>
	/// Class handle the compilation of the function code.
	/// </summary>
	internal class FunctionEngine : MarshalByRefObject
	{
		#region to compile the code

		// ccu contains code we compile/execute
		System.CodeDom.CodeCompileUnit _ccu = new CodeCompileUnit();

		// create a namespace containing the function:
		CodeNamespace _cns = new CodeNamespace("UserFunction");

		// create a method to hold the function:
		CodeMemberMethod _cmm = new CodeMemberMethod();

		// create a type which will hold our method:
		CodeTypeDeclaration _ctd = new CodeTypeDeclaration("Calculator");

		CompilerResults compile_result = null;

		/// <summary>
		/// Creates a new instance of the FunctionEngine class.
		/// </summary>
		public FunctionEngine()
		{
			init();
		}

		CodeDomProvider _cs_compiler;
		CodeDomProvider CSCompiler
		{
			get
			{
				if (_cs_compiler == null)
				{
					_cs_compiler = new Microsoft.CSharp.CSharpCodeProvider();
				}
				return _cs_compiler;
			}
		}

		CodeDomProvider _vb_compiler;
		CodeDomProvider VBCompiler
		{
			get
			{
				if (_vb_compiler == null)
				{
					_vb_compiler = new Microsoft.VisualBasic.VBCodeProvider();
				}
				return _vb_compiler;
			}
		}

		void init()
		{
			// build the structure of our code
			// a namespace has imports and type definitions:
			_ccu.Namespaces.Add(_cns);

			// imports "using System":
			_cns.Imports.Add(new CodeNamespaceImport("System"));
			_cns.Types.Add(_ctd);
			_cmm.ReturnType = new CodeTypeReference(typeof(double));

			// the type has one method:
			_ctd.TypeAttributes = TypeAttributes.Public;
			_ctd.Members.Add(_cmm);
			_cmm.Attributes = MemberAttributes.Public | MemberAttributes.Final;
			_cmm.Name = "Calculate";
		}

		bool _byProxy;
		/// <summary>
		/// Gets/Sets a value determining whether the compiled function objects should be 
		/// accessed via an AppDomain proxy.
		/// This ensures that unsafe code such as "while(true);" can be aborted via a proxy method call.
		/// Note: by-proxy argument passing only supports methods with doubles and
		/// double arrays as arguments, as these are safe to natively marshal.
		/// </summary>
		public bool ByProxy
		{
			get { return _byProxy; }
			set { _byProxy = value; }
		}

		Dictionary<string, object> proxyTable;

		/// <summary>
		/// Compiles the declared function code.
		/// </summary>
		/// <param name="icl">A value indicating the function code language.</param>
		/// <param name="icodeType">The function code type: expression, statements, or unit.</param>
		/// <param name="text">The function code text.</param>
		/// <param name="parName">The parameter's name in the function code.</param>
		/// <param name="errs">Stores error messages produced when compiling the code.</param>
		/// <param name="prefix">The prefix of the error message produced when compiling the code.</param>
		/// <param name="isDesign">True if the function is called during the design-time, false otherwise.</param>
		/// <returns> The ISimpleFunction interface of the compiled code.</returns>
        public object Compile(int icl, int icodeType, string text, string parName, ArrayList errs, string prefix, bool isDesign)
		{

			FunctionCodeLanguageEnum cl = (FunctionCodeLanguageEnum)Enum.ToObject(typeof(FunctionCodeLanguageEnum), icl);
			FunctionCodeTypeEnum codeType = (FunctionCodeTypeEnum)Enum.ToObject(typeof(FunctionCodeTypeEnum), icodeType);

			return Compile(cl, codeType, text, parName, errs, prefix, isDesign);
		}

		/// <summary>
		/// Compiles the declared function code.
		/// </summary>
		/// <param name="cl">A value indicating the function code language.</param>
		/// <param name="codeType">The function code type: expression, statements, or unit.</param>
		/// <param name="text">The function code text.</param>
		/// <param name="parName">The parameter's name in the function code.</param>
		/// <param name="errs">Stores error messages produced when compiling the code.</param>
		/// <param name="prefix">The prefix of the error message produced when compiling the code.</param>
		/// <param name="isDesign">True if the function is called during the design-time, false otherwise.</param>
		/// <returns> The ISimpleFunction interface of the compiled code.</returns>
        public object Compile(FunctionCodeLanguageEnum cl, FunctionCodeTypeEnum codeType, string text,string parName, ArrayList errs, string prefix, bool isDesign)
		{
			// Any language other than C# is compiled as Visual Basic.
			CodeDomProvider provider = (cl == FunctionCodeLanguageEnum.CSharp ? CSCompiler : VBCompiler);

			// base type needed only in case of code unit, 
			// because we derive from it
			// to avoid having to use reflection
			_ctd.BaseTypes.Clear();
			// At design time the chart assembly is not referenced, so the type cannot implement
			// ISimpleFunction and is called through reflection in Calculate instead.
			if(!isDesign)
			{
				if (cl == FunctionCodeLanguageEnum.CSharp)
					_ctd.BaseTypes.Add(typeof(ISimpleFunction));
				else
				{
					// Visual Basic generation takes the first base type as the class to inherit
					// from, so object is listed first and the interface second.
					_ctd.BaseTypes.Add(typeof(object));
					_ctd.BaseTypes.Add(typeof(ISimpleFunction));
				}
			}

			CodeCompileUnit ccu = _ccu;
			switch (codeType)
			{
				case FunctionCodeTypeEnum.Expr:
				case FunctionCodeTypeEnum.Statements:
					// code is CodeMemberMethod
					_cmm.Statements.Clear();
					_cmm.Parameters.Clear();
					_cmm.Parameters.Add(new CodeParameterDeclarationExpression(typeof(double), parName)); 
					_cmm.ImplementationTypes.Clear();
					if (cl == FunctionCodeLanguageEnum.CSharp)
					{
						if (codeType == FunctionCodeTypeEnum.Expr)
							text = "return " + text + ";";
					}
					else
					{
						if (!isDesign)
						{
							// Visual Basic requires an Implements clause on the method, in
							// addition to the interface on the type.
							_cmm.ImplementationTypes.Add(typeof(ISimpleFunction));						
						}
						if (codeType == FunctionCodeTypeEnum.Expr)
							text = "return " + text;
					}
					_cmm.Statements.Add(new CodeExpressionStatement(new CodeSnippetExpression(text)));
					break;
				case FunctionCodeTypeEnum.Unit:
					// code is CodeSnippetCompileUnit
					if (cl == FunctionCodeLanguageEnum.CSharp)
					{			
						if(isDesign)
						{						
							text = "namespace UserFunction{ public interface ISimpleFunction{"
								+ "double Calculate( double x);"
								+ "}}"
							    + text;
						}
						else
						{
							text = "using C1.Win.C1Chart;\n" + text;
						}
						// A whole code unit replaces the shared compile unit, so its own text has
						// to define UserFunction.Calculator.
						ccu = new CodeSnippetCompileUnit(text);
						
					}
					else
					{
						if(isDesign)
						{
							text = "Namespace UserFunction\n"
								+ "Interface ISimpleFunction\n"
								+ "Function Calculate(x as double) as double\n"
								+ "End Interface\n"
								+ "End Namespace\n" 
								+ text;
						}
						else
						{
							text = "imports C1.Win.C1Chart\n" + text;							
						}
						ccu = new CodeSnippetCompileUnit(text);
					}
					break;
			}

			CompilerParameters cpar;
			// mscorlib.dll is always needed
			if(isDesign)
				cpar = new CompilerParameters(new string[] { "mscorlib.dll" });
			else
				cpar = new CompilerParameters(new string[] {"mscorlib.dll", Assembly.GetExecutingAssembly().Location});

			cpar.GenerateInMemory = true;
			try
			{
				if (provider != null)
					compile_result = provider.CompileAssemblyFromDom(cpar, new CodeCompileUnit[] { ccu });
			}
			catch
			{
				return null;
			}
			// compile_result is a field, so if the provider is null, the result left over from an
			// earlier compile is what gets checked here.
			if (compile_result == null)
				return null;
			if (compile_result.Errors.Count <= 0)
			{
				// The created instance is null if the code does not define
				// UserFunction.Calculator.
				object o = compile_result.CompiledAssembly.CreateInstance("UserFunction.Calculator");
				// In proxy mode only a GUID string key crosses the AppDomain boundary, and the
				// instance stays in this domain's table. Entries are never removed from the table.
				if (_byProxy && o != null)
				{
					if (proxyTable == null) proxyTable = new Dictionary<string, object>();
					string key = Guid.NewGuid().ToString();
					proxyTable.Add(key, o);
					o = key;
				}
				return o;
			}
			int cnt = compile_result.Errors.Count;
			if (errs != null)
			{
				for (int i = 0; i < cnt; i++)
				{
					// Each error is prefixed, for example "X: ", so it is clear which axis failed.
					errs.Add(string.Format("{0} {1}",
						prefix, compile_result.Errors[i].ErrorText));
				}
			}

			return null;
		}

		/// <summary>
		/// Stores the errors that occured when compiling a function code.
		/// </summary>
		public string[] Errors
		{
			get
			{
				// This reads the most recent compile result and throws if Compile has never
				// produced one.
				int cnt = compile_result.Errors.Count;
				string[] errs = new string[cnt];
				for (int i = 0; i < cnt; i++)
				{
					errs[i] = compile_result.Errors[i].ErrorText;
				}
				return errs;
			}
		}
		/// <summary>
		/// Executes the compiled function code. 
		/// </summary>
		/// <param name="compiled">The ISimpleFunction interface of the compiled code.</param>
		/// <param name="x">The argument of the function code.</param>
		/// <returns>The value which results from executing the function code.</returns>
		public double Calculate(object compiled, double x)
		{
			double res = Double.NaN;
			string key = compiled as string;
			if (key != null && proxyTable != null)
			{
				// An unknown key gives NaN, which is then treated as a hole in the curve.
				if (proxyTable.ContainsKey(key)) compiled = proxyTable[key];
				else return double.NaN;
			}
			ISimpleFunction fun = compiled as ISimpleFunction;
			if (fun != null)
			{
				res = fun.Calculate(x);
			}
			else
			{
				// Design-time objects do not implement the interface, so Calculate is found and
				// called by reflection.
				MethodInfo mi = compiled.GetType().GetMethod("Calculate");
				if (mi != null)
				{
					object[] p = new object[] { x };
					res = (double)mi.Invoke(compiled, p);
				}
			}
			return res;
		}
		/// <summary>
		/// Executes the compiled function code using the passed values. 
		/// </summary>
		/// <remarks>
		/// The input array must contain double values.
		/// </remarks>
		/// <param name="compiled">The ISimpleFunction interface of the compiled code.</param>
		/// <param name="x">An array of values for getting the results.</param>
		/// <returns>An array of results of executing the code on the input values.</returns>
		public double[] Calculate(object compiled, double[] x)
		{
			double[] res = null;
			// Null or empty input gives a null result rather than an empty array.
			if (x == null || x.Length == 0) return res;
			string key = compiled as string;
			if (key != null && proxyTable != null)
			{
				if (proxyTable.ContainsKey(key)) compiled = proxyTable[key];
				else return null;
			}
			ISimpleFunction fun = compiled as ISimpleFunction;
			res = new double[x.Length];
			if (fun != null)
			{
				for (int i = 0; i < x.Length; i++)
				{
					res[i] = fun.Calculate(x[i]);
				}
			}
			else
			{
				// If the object has no Calculate method, the result array stays filled with zeros.
				MethodInfo mi = compiled.GetType().GetMethod("Calculate");
				if (mi != null)
					for (int i = 0; i < x.Length; i++)
					{
						object[] p = new object[] { x[i] };
						res[i] = (double)mi.Invoke(compiled, p);
					}
			}
			return res;
		}
		#endregion
	}

	/// <summary>
	/// Class which holds a FunctionEngine as a member for hosting in a different AppDomain.
	/// </summary>
	internal class FunctionEngineDomainProxy : AppDomainProxy<FunctionEngine>
	{
		public FunctionEngineDomainProxy()
			:base(null, true)
		{
			// Processor may be null if the AppDomain could not be created. Compile and Errors
			// check for this, but Calculate does not.
			if (Processor != null)
			{
				Processor.ByProxy = true;
			}
		}

		public FunctionEngineDomainProxy(bool FromFile)
			:base(null, FromFile)
		{
			if (Processor != null)
			{
				Processor.ByProxy = true;
			}
		}

		/// <summary>
		/// Compiles the function code.
		/// </summary>
		/// <param name="cl">A value indicating the function code language.</param>
		/// <param name="codeType">The function code type: expression, statements, or unit.</param>
		/// <param name="text">The function code text.</param>
		/// <param name="parName">The parameter's name in the function code.</param>
		/// <param name="errs">Stores error messages produced when compiling the code.</param>
		/// <param name="prefix">The prefix of the error message produced when compiling the code.</param>
		/// <param name="isDesign">True if the function is called during the design-time, false otherwise.</param>
		/// <returns>The compiled function object, or null.</returns>
		public object Compile(FunctionCodeLanguageEnum cl, FunctionCodeTypeEnum codeType, string text, string parName, ArrayList errs, string prefix, bool isDesign)
		{
			if (Processor != null)
			{
				int icl = (int)cl;
				int icodeType = (int)codeType;
				return Processor.Compile(icl, icodeType, text, parName, errs, prefix, isDesign);
			}
			return null;
		}

		/// <summary>
		/// Stores the errors that occured when compiling a function code.
		/// </summary>
		public string[] Errors
		{
			get
			{
				if (Processor == null) return null;
				return Processor.Errors;
			}
		}

		/// <summary>
		/// Executes the compiled function code. 
		/// </summary>
		/// <param name="compiled">The ISimpleFunction interface of the compiled code.</param>
		/// <param name="x">The argument of the function code.</param>
		/// <returns>The value which results from executing the function code.</returns>
		public double Calculate(object compiled, double x)
		{
			return Processor.Calculate(compiled, x);
		}
		/// <summary>
		/// Executes the compiled function code using the passed values. 
		/// </summary>
		/// <remarks>
		/// The input array must contain double values.
		/// </remarks>
		/// <param name="compiled">The ISimpleFunction interface of the compiled code.</param>
		/// <param name="x">An array of values for getting the results.</param>
		/// <returns>An array of results of executing the code on the input values.</returns>
		public double[] Calculate(object compiled, double[] x)
		{
			return Processor.Calculate(compiled, x);
		}
	}
}
