/*
 * Builds argument combinations for reflected constructors and methods, runs each combination with
 * a five-second limit, and reports every outcome to a SandBox. BuildParamArray turns each
 * parameter's type into a list of candidate values and hands the lists to
 * BuildAllPermutationArray, which expands them into every combination. TestConstructors and
 * TestMethods walk the selected TestObjects, get a TestResult from CreateTestResult, call
 * StartingTestOn, invoke, and pass the outcome to AddFinalTestResult. AbortTesting is checked
 * between steps so a run can stop early. TestMethods needs a non-null instance, whose runtime type
 * GetObjectCopy instantiates again for each method.
 */
namespace CrashTest.Net.Sandbox
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Security.Policy;
    using System.Text;
    using CrashTest.Net.Utils;
    using static CrashTest.Net.Utils.SandboxInterface;

    internal static class UtilityTestMethods
    {
        /// <summary>
        /// Matches the signature of ConstructorInfo.Invoke(object[]), so the call can be started
        /// with BeginInvoke and awaited with a timeout.
        /// </summary>
        private delegate object ConstructorDelegate(object[] parameterArray);

        /// <summary>
        /// Matches MethodBase.Invoke(object, object[]); for a static method, Invoke ignores the
        /// instance argument.
        /// </summary>
        private delegate object MethodDelegate(object instance, object[] parameterArray);

        /// <summary>
        /// Maps an exact parameter type to factories whose non-null results become candidates. Keys
        /// match by exact Type, so a factory registered for a base type is not used for a derived
        /// parameter type. It must be assigned before BuildParamArray reaches the last branch,
        /// because ContainsKey on an unassigned field throws NullReferenceException.
        /// </summary>
        internal static Dictionary<Type, List<Delegate>> equivalenceClassFactories;

        /// <summary>
        /// The expression is evaluated on every read, so each check in the loops sees the current
        /// value rather than a cached one.
        /// </summary>
        public static bool AbortTesting => IpcClient.serverSB.AbortTesting;

        /// <summary>
        /// Builds one candidate list per parameter, in parameter order, and expands the lists into
        /// combinations; each returned object[] is a ready argument array for Invoke. The branch is
        /// chosen by the declared type, while equivalence-class lookups use the element type, so a
        /// by-ref int parameter is matched against classes for int.
        /// </summary>
        internal static List<object[]> BuildParamArray(ParameterInfo[] parameters)
        {
            var returnParamArray = new List<object[]>();

            // Erzeuge für jeden Parameter die mögliche Belegung und speichere in einer Liste
            foreach (ParameterInfo parameter in parameters)
            {
                var parameterPermutationList = new List<object>();

                Type parameterType = parameter.ParameterType;
                Type elementType = parameterType.HasElementType ? parameterType.GetElementType() : parameterType;

                if (elementType == null)
                {
                    continue;
                }

                // Geht die Tests durch bis abort gedrückt wird
                if (AbortTesting)
                {
                    // An abort at this point returns the per-parameter candidate lists gathered so
                    // far, not combinations of them.
                    return returnParamArray;
                }

                // Enums get every defined value, plus one value just below the first and one just
                // above the last, to probe undefined values; for A = 0, B = 1, C = 2 the list
                // becomes 0, 1, 2, -1, 3.
                if (parameterType.IsEnum)
                {
                    Array completeEnum = Enum.GetValues(parameterType);
                    object value = null;
                    foreach (object enumValue in completeEnum)
                    {
                        value = Enum.ToObject(parameterType, enumValue);
                        parameterPermutationList.Add(value);
                    }

                    if (completeEnum.Length > 0)
                    {
                        try
                        {
                            value = Enum.ToObject(
                                parameterType,
                                Convert.ToInt64(completeEnum.GetValue(0)) - 1);
                            parameterPermutationList.Add(value);
                            value = Enum.ToObject(
                                parameterType,
                                Convert.ToInt64(completeEnum.GetValue(completeEnum.Length - 1))
                                + 1);
                            parameterPermutationList.Add(value);
                        }
                        catch (Exception)
                        {
                            // If a neighbour cannot be computed, for example because
                            // Convert.ToInt64 overflows on a large unsigned value, the list keeps
                            // whatever was added before the failure.
                            returnParamArray.Add(parameterPermutationList.ToArray());
                            continue;
                        }
                    }

                    returnParamArray.Add(parameterPermutationList.ToArray());
                }
                else if (parameterType.IsArray)
                {
                    // Arrays are probed with null, an empty array, a one-element array holding the
                    // element type's default value and, when an equivalence class exists, an array
                    // of that class's values.
                    parameterPermutationList.Add(null);
                    Array array = Array.CreateInstance(elementType, 0);
                    parameterPermutationList.Add(array);
                    array = Array.CreateInstance(elementType, 1);
                    parameterPermutationList.Add(array);
                    IList listType =
                        (IList)
                            Activator.CreateInstance(
                                typeof(List<>).MakeGenericType(new[] { elementType }));
                    // Only the first class whose Type equals the element type is used.
                    // ToArray(elementType) produces a strongly typed array that Invoke can bind to
                    // the parameter, where an object[] would not match.
                    foreach (IEquivalenceClass eq in EquivalenceClass<object>.GetEquivalenceClasses())
                    {
                        if (eq.Type != elementType)
                        {
                            continue;
                        }

                        parameterPermutationList.Add(
                            ArrayList.Adapter(eq.Values).ToArray(elementType));
                        break;
                    }

                    returnParamArray.Add(parameterPermutationList.ToArray());
                }
                else if (parameterType == typeof(Type))
                {
                    // Den Typ Type mit einem nullable Parameter zu besetzen war
                    // noch nie eine gute Idee
                    parameterPermutationList.Add(typeof(int));
                    parameterPermutationList.Add(typeof(string));
                    parameterPermutationList.Add(typeof(Exception));
                    returnParamArray.Add(parameterPermutationList.ToArray());
                }
                else if (parameterType == typeof(CultureInfo))
                {
                    // Gives null and the current culture, covering both the null-provider path and
                    // one real culture.
                    parameterPermutationList.Add(null);
                    parameterPermutationList.Add(CultureInfo.CurrentCulture);
                    returnParamArray.Add(parameterPermutationList.ToArray());
                }
                else if (parameterType.IsInterface || parameterType.IsAbstract)
                {
                    // Looks for implementations only in the assembly that declares the parameter
                    // type, so classes in other assemblies are never tried.
                    Assembly assembly = parameterType.Assembly;
                    IEnumerable<Type> concreteClasses =
                        assembly.GetTypes().Where(t => t != null && t.IsClass && !t.IsAbstract);
                    foreach (Type st in concreteClasses)
                    {
                        Type implementingType = st;
                        // A generic parameter and a generic class with the same arity are paired
                        // by closing the class with the parameter's type arguments, so IList<int>
                        // with List<T> gives List<int>.
                        if (parameterType.IsGenericType && implementingType.IsGenericType)
                        {
                            Type[] implemInterfaceGenericArgs =
                                parameterType.GetGenericArguments();
                            Type[] implemClassGenericArgs = implementingType.GetGenericArguments();
                            if (implemInterfaceGenericArgs.Length != implemClassGenericArgs.Length)
                            {
                                continue;
                            }

                            // The flag becomes true once any type parameter is unconstrained or
                            // has a constraint that accepts its argument; MakeGenericType still
                            // rejects arguments that break other constraints.
                            bool matchingGenericArgConstraints = false;
                            for (int i = 0; i < implemInterfaceGenericArgs.Length; i++)
                            {
                                Type[] genericArgConstraints =
                                    implemClassGenericArgs[i].GetGenericParameterConstraints();
                                if (genericArgConstraints.Length == 0)
                                {
                                    matchingGenericArgConstraints = true;
                                    break;
                                }

                                foreach (Type con in genericArgConstraints)
                                {
                                    if (!con.IsAssignableFrom(implemInterfaceGenericArgs[i]))
                                    {
                                        continue;
                                    }

                                    matchingGenericArgConstraints = true;
                                }
                            }

                            if (!matchingGenericArgConstraints)
                            {
                                continue;
                            }

                            // If closing fails, the open generic definition remains, and the
                            // IsAssignableFrom check below rejects it, so the class is skipped.
                            try
                            {
                                implementingType =
                                    implementingType.MakeGenericType(parameterType.GetGenericArguments());
                            }
                            catch
                            {
                            }
                        }

                        if (implementingType.IsNested || !parameterType.IsAssignableFrom(implementingType))
                        {
                            continue;
                        }

                        ConstructorInfo[] ctorList = implementingType.GetConstructors(
                            BindingFlags.Public | BindingFlags.Static
                            | BindingFlags.Instance);

                        // Skips a class only if every constructor takes the parameter type itself
                        // or a pointer. This filter just decides whether the class is tried; the
                        // instance itself comes from Reflections.CreateInstance.
                        ConstructorInfo[] usableConstructors =
                            ctorList.Where(c => !c.GetParameters().Any(p => p.ParameterType == parameterType || p.ParameterType.IsPointer)).ToArray();

                        if (usableConstructors.Count() == 0)
                        {
                            continue;
                        }

                        // Nimm die vorhandenen Instanzen des Interfaceparameters
                        var possibleValue = Reflections.CreateInstance(implementingType);
                        // Null results are dropped, so the list holds only real instances followed
                        // by the single trailing null.
                        if (possibleValue != null)
                        {
                            parameterPermutationList.Add(possibleValue);
                        }
                    }

                    // Wir fügen ein null-Element für die Parameterpermutationen hinzu.
                    parameterPermutationList.Add(null);
                    returnParamArray.Add(parameterPermutationList.ToArray());
                }
                else
                {
                    // Factories are called with no arguments through DynamicInvoke, so each must
                    // be parameterless. An exception from a factory leaves BuildParamArray wrapped
                    // in TargetInvocationException.
                    if (equivalenceClassFactories.ContainsKey(parameterType))
                    {
                        List<Delegate> factoryList = equivalenceClassFactories[parameterType];

                        foreach (Delegate factory in factoryList)
                        {
                            var instance = factory.DynamicInvoke();
                            if (instance != null)
                            {
                                parameterPermutationList.Add(instance);
                            }
                        }

                        // Wir fügen ein null-Element für die Parameterpermutationen hinzu.
                        parameterPermutationList.Add(null);
                    }

                    // The first equivalence class for the element type adds null if it allows
                    // null, then all of its values, after any factory results.
                    foreach (IEquivalenceClass eq in EquivalenceClass<object>.GetEquivalenceClasses())
                    {
                        if (eq.Type != elementType)
                        {
                            continue;
                        }

                        // Mit null belegen
                        if (eq.HasNull)
                        {
                            parameterPermutationList.Add(null);
                        }

                        // Instanzen aus der EQ-Klasse hinzufügen
                        parameterPermutationList.AddRange(eq.Values.Cast<object>());
                        break;
                    }

                    // When neither factories nor an equivalence class supplied anything, the
                    // parameter still gets null, plus a built instance when one can be created.
                    if (parameterPermutationList.Count == 0)
                    {
                        parameterPermutationList.Add(null);
                        object possibleValue = Reflections.CreateInstance(parameterType);
                        if (possibleValue != null)
                        {
                            parameterPermutationList.Add(possibleValue);
                        }
                    }

                    returnParamArray.Add(parameterPermutationList.ToArray());
                }
            }

            // Example: candidate lists of sizes 3 and 2 become 6 argument arrays.
            return BuildAllPermutationArray(returnParamArray);
        }

        /// <summary>
        /// Enumerates the cartesian product by treating the counter as a mixed-radix number: the
        /// digit for parameter i has a base equal to that parameter's candidate count, and the
        /// first parameter is the lowest digit. With sizes 2 and 3, indexes 0 to 5 give six
        /// combinations. Index 6 decodes as 6 % 2 = 0, then 6 / 2 = 3, 3 % 3 = 0, 3 / 3 = 1, and
        /// the leftover 1 ends the loop.
        /// </summary>
        public static List<object[]> BuildAllPermutationArray(List<object[]> simpleParamArray)
        {
            var returnParamArray = new List<object[]>();

            // Without this return, the loop would emit one empty combination; callers rely on
            // Count == 0 to take their parameterless path.
            if (simpleParamArray.Count == 0)
            {
                return simpleParamArray;
            }

            var possibleParams = new List<object>();

            bool done = false;

            int permutationCounter = 0;
            int counter = 0;

            while (!done)
            {
                possibleParams = new List<object>();
                counter = permutationCounter++;

                for (int i = 0; i < simpleParamArray.Count; i++)
                {
                    if (AbortTesting)
                    {
                        // An abort returns only the combinations already completed.
                        return returnParamArray;
                    }

                    if (simpleParamArray[i].Length == 0)
                    {
                        counter = permutationCounter - 1;
                        continue;
                    }

                    // Takes this parameter's digit, then shifts the remaining index down for the
                    // next parameter.
                    possibleParams.Add(simpleParamArray[i][counter % simpleParamArray[i].Length]);
                    counter /= simpleParamArray[i].Length;
                }

                // A non-zero remainder means the index has passed the product of all list sizes,
                // so every combination is out and this one is discarded.
                if (counter > 0)
                {
                    done = true;
                }
                else
                {
                    returnParamArray.Add(possibleParams.ToArray());
                }
            }

            return returnParamArray;
        }

        /// <summary>
        /// Runs every selected constructor with each argument combination and records one
        /// TestResult per run. Returns the first non-null object any constructor produced, or null
        /// when none succeeded or testing was aborted.
        /// </summary>
        public static object TestConstructors(List<TestObject> constructors, SandBox sb)
        {
            object createdInstance = null;
            ConstructorInfo cInfo = null;

            foreach (TestObject testObject in constructors)
            {
                if (!testObject.IsInTest)
                {
                    continue;
                }

                cInfo = testObject.ConstructorInfo;
                // IntPtr parameters are skipped with a warning before any combination is built.
                if (cInfo.GetParameters().Any(p => p.ParameterType == typeof(IntPtr)))
                {
                    Logger.Warn("Konstruktoren oder Methoden mit einem Parameter vom Typ IntPtr können nicht getestet werden.");
                    continue;
                }

                List<object[]> paramArray = UtilityTestMethods.BuildParamArray(cInfo.GetParameters());

                if (paramArray.Count > 0)
                {
                    // Holds argument positions where a lone null caused a NullReferenceException;
                    // later combinations whose first null falls at one of these positions are not
                    // run again.
                    var parametersWhichCouldBeNull = new List<int>();

                    foreach (object[] parameters in paramArray)
                    {
                        var del = new ConstructorDelegate(cInfo.Invoke);
                        TestResult testResult = CreateTestResult(testObject);

                        // Array.IndexOf gives -1 for a combination without null, and -1 is never
                        // recorded, so such combinations always run. For (string a, string b), a
                        // failure on [null, "x"] records position 0, and any later combination
                        // whose first null is at 0, such as [null, null], is skipped.
                        if (parametersWhichCouldBeNull.Contains(Array.IndexOf(parameters, null)))
                        {
                            continue;
                        }

                        testResult.MethodName = "Konstruktor";
                        testResult.UsedParameters = GetParameterString(parameters);
                        // Every run is announced before the call and finalised after it, also when
                        // it throws or times out.
                        sb.StartingTestOn(testResult);

                        try
                        {
                            // An abort returns null at once, even if an earlier combination
                            // already built an instance, and this started test gets no final
                            // result.
                            if (AbortTesting)
                            {
                                return null;
                            }

                            const int ConstructorTimeout = 5000;
                            // BeginInvoke runs the constructor on a thread-pool thread so the wait
                            // can give up after 5000 ms; a call that times out is not stopped and
                            // keeps running.
                            IAsyncResult asyncResult = del.BeginInvoke(parameters, null, null);
                            bool executedInTime = asyncResult.AsyncWaitHandle.WaitOne(ConstructorTimeout, false);
                            if (!executedInTime)
                            {
                                throw new TimeoutException(
                                    "Die Ausführung des Konstruktors dauerte länger als "
                                    + ConstructorTimeout + " ms.");
                            }

                            // EndInvoke rethrows the call's exception, which Invoke wraps in
                            // TargetInvocationException; ?? keeps the first non-null instance.
                            var constructed = del.EndInvoke(asyncResult);
                            createdInstance = createdInstance ?? constructed;
                        }
                        catch (Exception ex)
                        {
                            // Unwrapping stores the constructor's own exception; a
                            // TimeoutException has no inner exception and is stored as it is.
                            testResult.ConstructorException = ex.InnerException ?? ex;
                            if (testResult.ConstructorException.GetType() == typeof(NullReferenceException))
                            {
                                // A position is recorded only when exactly one argument is null,
                                // since with several nulls the failing one cannot be told apart.
                                if (parameters.Count(obj => obj == null) == 1)
                                {
                                    int i = 0;
                                    foreach (object param in parameters)
                                    {
                                        if (param == null)
                                        {
                                            parametersWhichCouldBeNull.Add(i);
                                        }

                                        i++;
                                    }
                                }
                            }
                        }

                        sb.AddFinalTestResult(testResult);
                    }

                    continue;
                }

                // Reached when BuildParamArray gave no combinations, as for a constructor without
                // parameters. Invoke then gets a null argument array, which a parameterless
                // constructor accepts, and UsedParameters becomes an empty string.
                TestResult standardTestResult = CreateTestResult(testObject);
                standardTestResult.MethodName = "Konstruktor";
                standardTestResult.UsedParameters =
                    UtilityTestMethods.GetParameterString(paramArray.ToArray());
                sb.StartingTestOn(standardTestResult);

                try
                {
                    if (AbortTesting)
                    {
                        return null;
                    }

                    var del = new ConstructorDelegate(cInfo.Invoke);
                    const int ConstructorTimeout = 5000;
                    IAsyncResult asyncResult = del.BeginInvoke(null, null, null);
                    bool executedInTime = asyncResult.AsyncWaitHandle.WaitOne(ConstructorTimeout, false);
                    if (!executedInTime)
                    {
                        throw new TimeoutException(
                            "Die Ausführung des Konstruktors dauerte länger als "
                            + ConstructorTimeout + " ms.");
                    }

                    var constructed = del.EndInvoke(asyncResult);
                    createdInstance = createdInstance ?? constructed;
                }
                catch (MemberAccessException)
                {
                    standardTestResult.ConstructorException =
                        new MemberAccessException("Konstruktor nicht ausführbar.");
                }
                catch (Exception ex)
                {
                    standardTestResult.ConstructorException = ex.InnerException ?? ex;
                }

                sb.AddFinalTestResult(standardTestResult);
            }

            return createdInstance;
        }

        /// <summary>
        /// Creates a new instance of the original's runtime type rather than copying its state; the
        /// ChangeType call only targets the type that instance already has. original must not be
        /// null, since GetType is called on it.
        /// </summary>
        public static object GetObjectCopy(object original)
        {
            return Convert.ChangeType(Reflections.CreateInstance(original.GetType()), original.GetType());
        }

        /// <summary>
        /// Same flow as TestConstructors, but for methods: results go to Exception instead of
        /// ConstructorException and nothing is returned.
        /// </summary>
        public static void TestMethods(
            object instance, List<TestObject> methods, SandBox sb)
        {
            foreach (TestObject methodTestObject in methods)
            {
                if (!methodTestObject.IsInTest)
                {
                    continue;
                }

                if (AbortTesting)
                {
                    return;
                }

                MethodInfo method = methodTestObject.MethodInfo;
                // One fresh instance per method, shared by all of that method's combinations until
                // a timeout replaces it.
                var myInstance = GetObjectCopy(instance);

                if (method.GetParameters().Any(p => p.ParameterType == typeof(IntPtr)))
                {
                    Logger.Warn("Konstruktoren oder Methoden mit einem Parameter vom Typ IntPtr können nicht getestet werden.");
                    continue;
                }

                List<object[]> paramArray = UtilityTestMethods.BuildParamArray(method.GetParameters());
                if (paramArray.Count > 0)
                {
                    var parametersWhichCouldBeNull = new List<int>();
                    foreach (object[] parameters in paramArray)
                    {
                        var del = new MethodDelegate(method.Invoke);
                        TestResult testResult = CreateTestResult(methodTestObject);

                        // Skips combinations by null position, as in TestConstructors.
                        if (parametersWhichCouldBeNull.Contains(Array.IndexOf(parameters, null)))
                        {
                            continue;
                        }

                        testResult.MethodName = method.Name;
                        testResult.UsedParameters = GetParameterString(parameters);
                        sb.StartingTestOn(testResult);

                        try
                        {
                            if (AbortTesting)
                            {
                                return;
                            }

                            const int MethodTimeout = 5000;
                            IAsyncResult asyncResult =
                                del.BeginInvoke(myInstance, parameters, null, null);
                            bool executedInTime =
                                asyncResult.AsyncWaitHandle.WaitOne(MethodTimeout, false);
                            if (!executedInTime)
                            {
                                // The timed-out call keeps running on the old instance, so the
                                // next combinations get a fresh one.
                                myInstance = GetObjectCopy(instance);
                                throw new TimeoutException(
                                    "Die Ausführung der Methode dauerte länger als "
                                    + MethodTimeout + " ms.");
                            }

                            // The method's exception arrives wrapped in TargetInvocationException
                            // and is unwrapped in the catch; the return value is discarded.
                            del.EndInvoke(asyncResult);
                        }
                        catch (Exception ex)
                        {
                            testResult.Exception = ex.InnerException ?? ex;
                            if (testResult.Exception.GetType() == typeof(NullReferenceException))
                            {
                                if (parameters.Count(obj => obj == null) == 1)
                                {
                                    int i = 0;
                                    foreach (object param in parameters)
                                    {
                                        if (param == null)
                                        {
                                            parametersWhichCouldBeNull.Add(i);
                                        }

                                        i++;
                                    }
                                }
                            }
                        }

                        sb.AddFinalTestResult(testResult);
                    }

                    continue;
                }

                // Reached when no combinations were built; paramArray.ToArray() is then an empty
                // array, which Invoke accepts as the arguments of a parameterless method.
                TestResult standardTestResult = CreateTestResult(methodTestObject);
                standardTestResult.MethodName = method.Name;
                standardTestResult.UsedParameters =
                    UtilityTestMethods.GetParameterString(paramArray.ToArray());
                sb.StartingTestOn(standardTestResult);

                try
                {
                    if (AbortTesting)
                    {
                        return;
                    }

                    var del = new MethodDelegate(method.Invoke);
                    const int MethodTimeout = 5000;
                    IAsyncResult asyncResult = del.BeginInvoke(myInstance, paramArray.ToArray(), null, null);
                    bool executedInTime = asyncResult.AsyncWaitHandle.WaitOne(MethodTimeout, false);
                    if (!executedInTime)
                    {
                        throw new TimeoutException(
                            "Die Ausführung der Methode dauerte länger als "
                            + MethodTimeout + " ms.");
                    }

                    del.EndInvoke(asyncResult);
                }
                catch (Exception ex)
                {
                    standardTestResult.Exception = ex.InnerException ?? ex;
                }

                sb.AddFinalTestResult(standardTestResult);
            }
        }

        /// <summary>
        /// Tags the result as a constructor or method result. For constructors, access is taken
        /// from the declaring type's visibility, not from the constructor's own; for methods, from
        /// the method. Assembly and type names are added when the TestObject carries them.
        /// </summary>
        private static TestResult CreateTestResult(TestObject testObject)
        {
            var tr = new TestResult(null);
            tr.IsConstructorResult = testObject.IsConstructor;
            tr.IsMethodResult = testObject.IsMethod;

            Type declaringType = null;
            if (tr.IsConstructorResult)
            {
                declaringType = testObject.ConstructorInfo.DeclaringType;
                // The checks run in order, so a non-public sealed type is reported as Private, not
                // Sealed; nested types are non-public through their own flags.
                if (declaringType.IsNotPublic || declaringType.IsNestedPrivate || declaringType.IsNestedAssembly)
                {
                    tr.Access = AccessModifier.PRIVATE;
                }
                else if (declaringType.IsNestedFamily)
                {
                    tr.Access = AccessModifier.PROTECTED;
                }
                else if (declaringType.IsSealed)
                {
                    tr.Access = AccessModifier.SEALED;
                }
                else
                {
                    tr.Access = AccessModifier.PUBLIC;
                }
            }
            else if (tr.IsMethodResult)
            {
                MethodInfo method = testObject.MethodInfo;
                // Internal and protected internal methods fall through to PUBLIC, because only
                // IsPrivate and IsFamily are tested.
                if (method.IsPrivate)
                {
                    tr.Access = AccessModifier.PRIVATE;
                }
                else if (method.IsFamily)
                {
                    tr.Access = AccessModifier.PROTECTED;
                }
                else
                {
                    tr.Access = AccessModifier.PUBLIC;
                }

                // VIRTUAL is combined by bitwise OR, so a public virtual method gets PUBLIC |
                // VIRTUAL; interface implementations are also virtual in metadata and get the
                // flag.
                if (method.IsVirtual)
                {
                    tr.Access |= AccessModifier.VIRTUAL;
                }
            }

            if (testObject.AssemblyObject != null)
            {
                tr.AssemblyName = testObject.AssemblyObject.Assembly.GetName().Name;
            }

            if (testObject.TypeObject != null)
            {
                tr.TypeName = testObject.TypeObject.Type.Name;
            }

            return tr;
        }

        /// <summary>
        /// Renders arguments as a comma-separated list: null becomes null, an empty ToString
        /// becomes new, and a throwing ToString becomes ???. For [null, 5, ""] the result is "null,
        /// 5, new"; a null or empty array gives an empty string.
        /// </summary>
        public static string GetParameterString(object[] parameters)
        {
            var parameterString = new StringBuilder();

            if (parameters == null)
            {
                return parameterString.ToString();
            }

            foreach (object parameter in parameters)
            {
                try
                {
                    if (parameter == null)
                    {
                        parameterString.Append("null, ");
                    }
                    else if (parameter.ToString() == string.Empty)
                    {
                        parameterString.Append("new, ");
                    }
                    else
                    {
                        // Concatenation calls ToString again, and the catch also covers a throw
                        // there.
                        parameterString.Append(parameter + ", ");
                    }
                }
                catch (Exception)
                {
                    parameterString.Append("???, ");
                }
            }

            // Removes the trailing ", " after the last item; the length check covers the empty
            // case, where nothing was appended.
            if (parameterString.Length > 2)
            {
                parameterString.Remove(parameterString.Length - 2, 2);
            }

            return parameterString.ToString();
        }
    }
}
