/*
 * Keeps one process-wide test session: the assemblies picked for testing, a tree of TestObject
 * entries (assembly, then type, then constructors and methods) built by reflection using
 * Data.Flags, the collected TestResults, and the events that report on a run. StartTest launches a
 * background thread that queues one worker per selected type through a capped thread pool, and
 * each worker hands its type to UtilityTestMethods.TestInSandbox. UtilityTestMethods.AbortTesting
 * is the shared stop signal that the pool, the result intake and AbortTest all read or set.
 * Construction also registers an IPC server channel that exposes SandboxInterface. Save and Load
 * turn the tree into a DataClass and back through XmlSerializer. Static helpers build access
 * labels, parameter lists and tree icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.IO.Compression;
using System.Drawing;
using CrashTest.Net.Utils;
using System.Xml;
using System.Xml.Serialization;
using Aga.Controls.Tree;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;

namespace CrashTest.Net
{
    /// <summary>
    /// Singleton: the private constructor and the static instance field make Instance the only
    /// object, so all state here is shared by every caller in the process.
    /// </summary>
    internal class Test
    {
        public static Test Instance
        {
            get
            {
                return instance;
            }
        }

        #region Static Methods

        /// <summary>
        /// The initializer runs the constructor the first time the class is touched, so the
        /// assembly resolver hook and the IPC channel registration happen as a side effect of first
        /// use.
        /// </summary>
        private static Test instance = new Test();

        #endregion

        #region Methods

        /// <summary>
        /// Called once per finished test to store its result, and it may be called by several
        /// worker threads at once.
        /// </summary>
        public void AddFinalTestResultAsync(TestResult testResult)
        {
            // After AbortTest or while a run is stopping, late results are dropped, so the list
            // only holds results from a live run.
            if (UtilityTestMethods.AbortTesting)
                return;

            #region Synchronize

            bool lockTaken = false;
            try
            {
                // Taking the lock on the list object keeps concurrent Add calls from corrupting
                // List<T>; lockTaken makes sure Exit only runs if Enter really took the lock.
                Monitor.Enter(TestResults, ref lockTaken);
                TestResults.Add(testResult);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(TestResults);
            }

            #endregion

            // The event is raised after the lock is released, so a handler that reads TestResults
            // does not run while this thread still holds it.
            OnNewTestResult();
        }

        /// <summary>
        /// Holds the unique name that Init gives the IPC server channel, for passing on to whoever
        /// must connect to it.
        /// </summary>
        public string IPCServerChannelPort { get; private set; }

        public int TestProgress { get; set; }

        /// <summary>
        /// The coordinator thread of the current or last run; StartTest(Thread) checks IsAlive on
        /// it and WaitForFinishingTest joins it.
        /// </summary>
        private Thread thread;

        /// <summary>
        /// For each new sandbox test a new TestResult object is
        /// generated containing the test results.
        /// </summary>
        public List<TestResult> TestResults { get => testResults; set => testResults = value; }
        private List<TestResult> testResults;

        /// <summary>
        /// List of selected assemblies to test against.
        /// </summary>
        public List<Assembly> AssemblyCollection { get => assemblyCollection; }
        private List<Assembly> assemblyCollection;
        public List<TestObject> TestObjects { get; private set; }

        private IpcServerChannel serverChannel;
        /// <summary>
        /// Backing delegates for the three events, updated by the compare-exchange loops in the
        /// custom accessors.
        /// </summary>
        private EventHandler<EventArguments> ReportProgressEvent;
        private EventHandler TestCompleteEvent;
        private EventHandler NewTestResultEvent;

        public bool FlagPublic
        {
            get
            {
                return flagPublic;
            }
            set
            {
                flagPublic = value;
                // Mirrors the toggle into Data.Flags, which CreateTypeObject uses to decide which
                // members appear for types added afterwards.
                SetFlag(value, BindingFlags.Public);
            }
        }
        private bool flagPublic = true;

        public bool FlagStatic
        {
            get
            {
                return flagStatic;
            }
            set
            {
                flagStatic = value;
                SetFlag(value, BindingFlags.Static);
            }
        }
        private bool flagStatic = true;

        public bool FlagPrivateProtected
        {
            get
            {
                return flagPrivateProtected;
            }
            set
            {
                flagPrivateProtected = value;
                SetFlag(value, BindingFlags.NonPublic);
            }
        }
        private bool flagPrivateProtected = true;

        public DataClass Data { get; private set; }

        /// <summary>
        /// Private constructor to create a singleton
        /// </summary>
        private Test()
        {
            // Init runs before Data exists, so nothing reached from Init may touch Data; the flag
            // backing fields are set directly and do not go through SetFlag.
            Init();
            Data = new DataClass();
        }

        /// <summary>
        /// Initiates the initial instances.
        /// </summary>
        private void Init()
        {
            // Lets assemblies that a tested assembly depends on be found through
            // Main.Instance.LoadedAssemblies when normal probing fails.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            // Setup server channel for IPC communication.
            // Note this is a Singleton und must not be instantiated.
            this.IPCServerChannelPort = @"SandboxInterface+" + System.Guid.NewGuid().ToString();
            if (serverChannel != null)
                ChannelServices.UnregisterChannel(serverChannel);
            // The channel name ends in a fresh GUID, so two running instances on one machine get
            // different IPC endpoints.
            serverChannel = new IpcServerChannel(IPCServerChannelPort);
            ChannelServices.RegisterChannel(serverChannel, false);

            // SandboxInterface is published as a single shared object under the URI
            // "SandboxInterface" on this channel; every client call reaches the same server
            // object.
            RemotingConfiguration.RegisterWellKnownServiceType
             (typeof(SandboxInterface),
             "SandboxInterface",
             WellKnownObjectMode.Singleton);

            Console.WriteLine("Listening on {0}", serverChannel.GetChannelUri());

            // AssemblyString component
            assemblyCollection = new List<Assembly>();

            // Results component
            TestResults = new List<TestResult>();
            TestObjects = new List<TestObject>();

            // The worker cap defaults to the processor count; Edition can lower it to 1 or 4, so
            // on a two-core machine the professional edition allows 4 workers, above the default.
            numThreadsMax = Environment.ProcessorCount;
            threadPool = new List<Thread>();

            // limit the edition
            if (Edition.IsExpressEdition)
            {
                numThreadsMax = 1;
            }
            else if (Edition.IsProfessionalEdition)
            {
                numThreadsMax = 4;
            }
        }

        #region Thread Pool


        /// <summary>
        /// Starting value only; Init overwrites it and the pool list, because field initializers
        /// run before the constructor body.
        /// </summary>
        [NonSerialized]
        int numThreadsMax = 1;

        /// <summary>
        /// Thread reserve
        /// </summary>
        [NonSerialized]
        List<Thread> threadPool = new List<Thread>();

        #endregion

        public event EventHandler<EventArguments> ReportProgress
        {
            // Lock-free subscribe: read the current delegate, build the combined one, and swap it
            // in only if no other thread changed the field meanwhile; otherwise retry, so no
            // concurrent subscription is lost.
            add { EventHandler<EventArguments> h, n; do { h = this.ReportProgressEvent; n = h + value; } while (System.Threading.Interlocked.CompareExchange(ref this.ReportProgressEvent, n, h) != h); }
            remove { EventHandler<EventArguments> h, n; do { h = this.ReportProgressEvent; n = h - value; } while (System.Threading.Interlocked.CompareExchange(ref this.ReportProgressEvent, n, h) != h); }
        }

        /// <summary>
        /// Runs handlers synchronously on the calling thread, with no SynchronizationContext
        /// marshalling, unlike OnTestComplete.
        /// </summary>
        public void OnReportProgress(object sender, EventArguments e)
        {
            if (ReportProgressEvent != null)
                this.ReportProgressEvent(sender, e);
        }

        public event EventHandler TestComplete
        {
            add { EventHandler h, n; do { h = this.TestCompleteEvent; n = h + value; } while (System.Threading.Interlocked.CompareExchange(ref this.TestCompleteEvent, n, h) != h); }
            remove { EventHandler h, n; do { h = this.TestCompleteEvent; n = h - value; } while (System.Threading.Interlocked.CompareExchange(ref this.TestCompleteEvent, n, h) != h); }
        }

        /// <summary>
        /// Copying the delegate into a local first means a handler removed on another thread cannot
        /// make the null check and the call see different values.
        /// </summary>
        public void OnTestComplete()
        {
            EventHandler handler = TestCompleteEvent;
            if (handler == null)
                return;
            // A caller of Interface.StartTest gets the event on its own context.
            if (SynchronizationContext != null)
                SynchronizationContext.Post(state => handler(this, EventArgs.Empty), null);
            else
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Context that TestComplete is posted to; null raises it on the thread that ends the run.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; set; }

        /// <summary>
        /// Upper bound for the values taken from each equivalence class; 0 or less keeps all.
        /// </summary>
        public static int EquivalenceClassSize { get; set; }

        /// <summary>
        /// Equivalence classes given through Interface.StartTest. Setting them replaces the stored
        /// classes that the equivalence panel edits and the sandboxes read, each cut to
        /// EquivalenceClassSize values.
        /// </summary>
        public static IList<IEquivalenceClass> EquivalenceClassObjects
        {
            get
            {
                return equivalenceClassObjects;
            }
            // Assigning a list trims each class in place: with EquivalenceClassSize 3, values
            // [a,b,c,d,e] drop items from the end until [a,b,c] remains; the caller's class
            // objects are changed too.
            set
            {
                equivalenceClassObjects = value;
                // A null assignment clears only the static field; Data.EquivalenceClasses keeps
                // whatever classes it held before.
                if (value == null)
                    return;
                foreach (IEquivalenceClass equivalenceClass in value)
                {
                    while (EquivalenceClassSize > 0 && equivalenceClass.Values.Count > EquivalenceClassSize)
                        equivalenceClass.Values.RemoveAt(equivalenceClass.Values.Count - 1);
                }
                // Data gets its own list copy, so later changes to the caller's list do not reach
                // it, although the class objects inside are shared, and the trimmed classes are
                // then persisted.
                Instance.Data.EquivalenceClasses = new List<IEquivalenceClass>(value);
                EquivalenceClass<object>.SaveEquivalenceClasses(Instance.Data.EquivalenceClasses);
            }
        }
        private static IList<IEquivalenceClass> equivalenceClassObjects;

        public event EventHandler NewTestResult
        {
            add { EventHandler h, n; do { h = this.NewTestResultEvent; n = h + value; } while (System.Threading.Interlocked.CompareExchange(ref this.NewTestResultEvent, n, h) != h); }
            remove { EventHandler h, n; do { h = this.NewTestResultEvent; n = h - value; } while (System.Threading.Interlocked.CompareExchange(ref this.NewTestResultEvent, n, h) != h); }
        }

        /// <summary>
        /// Raised on whichever thread called AddFinalTestResultAsync, usually a worker, so a
        /// handler that updates a UI must marshal the call itself.
        /// </summary>
        public void OnNewTestResult()
        {
            if (NewTestResultEvent != null)
                this.NewTestResultEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Resolver hook for the current AppDomain; returning null tells the runtime this handler
        /// could not supply the assembly.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // The handler unsubscribes while it runs, so any assembly load started by the lookup
            // cannot re-enter it and recurse; finally puts it back even when the lookup throws.
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;

            try
            {
                // The lookup goes through the path list kept by Main, the same list the sandboxes
                // receive in StartTestOnTestObjectThreaded.
                return Reflections.CurrentDomain_AssemblyResolve(Main.Instance.LoadedAssemblies, args);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            }
        }

        /// <summary>
        /// Add a new assembly for testing purpose.
        /// </summary>
        /// <param name="path"></param>
        public void AddAssembly(string path)
        {
            // Loads one assembly file, rejects the program's own assemblies and duplicates, and
            // builds its tree entries; all failures are logged, never thrown.
            try
            {
                Assembly assembly = Assembly.LoadFile(path);

                // Any assembly that holds one of these three types is treated as part of
                // CrashTest.Net itself and is refused with a warning.
                if (assembly.GetType("CrashTest.Net.Test") != null || assembly.GetType("CrashTest.Net.Sandbox.Sandbox") != null || assembly.GetType("CrashTestTask.CrashTestTask") != null)
                {
                    string message = CrashTest.Net.Properties.Resources.ResourceManager.GetString("CrashTestCanNotTestItself");
                    Logger.Warn(message);
                    return;
                }

                // The reference check catches a repeat in the collection, while the FullName check
                // also catches assemblies already present through AddType, AddMethod or
                // AddConstructor, which do not add to assemblyCollection.
                if (assemblyCollection.Contains(assembly) ||
                    Instance.TestObjects.Any(t => t.Assembly.FullName == assembly.FullName))
                {
                    string message = CrashTest.Net.Properties.Resources.ResourceManager.GetString("FileAlreadyAdded");
                    Logger.LogForUser(message);
                    return;
                }

                assemblyCollection.Add(assembly);

                // UpdateAll only builds entries for assemblies that have no TestObject yet, so the
                // one just added is the one processed.
                UpdateAll();
            }
            catch (BadImageFormatException)
            {
                // Thrown when the file is not a loadable .NET assembly; the user sees the
                // localized message followed by the file name.
                string message = CrashTest.Net.Properties.Resources.ResourceManager.GetString("FollowingFileIsNotValid");
                Logger.Error(message + Path.GetFileName(path));
            }
            catch (Exception ex)
            {
                Logger.Error("Typ: " + ex.ToString() + " Msg: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes every TestObject whose Assembly is this very Assembly object, including entries
        /// made by AddType, AddMethod or AddConstructor.
        /// </summary>
        public void RemoveAssembly(Assembly assembly)
        {
            assemblyCollection.Remove(assembly);

            TestObjects.RemoveAll(t => t.Assembly == assembly);
        }

        /// <summary>
        /// Each call creates a new assembly-level entry holding just this type, so two types from
        /// one assembly end up under two separate entries.
        /// </summary>
        public void AddType(Type type)
        {
            TestObject assemblyObject = new TestObject();
            assemblyObject.Assembly = type.Assembly;
            TestObjects.Add(assemblyObject);
            CreateTypeObject(assemblyObject, type, typeof(Object));
        }

        /// <summary>
        /// Builds a three-level chain that holds only this one method; no other constructors or
        /// methods of the type are listed.
        /// </summary>
        public void AddMethod(MethodInfo method)
        {
            Type type = method.DeclaringType;

            TestObject assemblyObject = new TestObject();
            assemblyObject.Assembly = type.Assembly;

            TestObject typeObject = new TestObject();
            typeObject.OriginalType = type;
            // The declaring type is used unchanged here, while CreateTypeObject may replace a
            // generic type definition with a closed type.
            typeObject.Type = type;

            typeObject.AssemblyObject = assemblyObject;
            assemblyObject.Types.Add(typeObject);

            TestObject methodObject = new TestObject();
            methodObject.MethodInfo = method;
            methodObject.AssemblyObject = assemblyObject;
            methodObject.TypeObject = typeObject;
            typeObject.Methods.Add(methodObject);

            TestObjects.Add(assemblyObject);
        }

        /// <summary>
        /// Same three-level chain as AddMethod, holding only the given constructor under its
        /// declaring type.
        /// </summary>
        public void AddConstructor(ConstructorInfo ctor)
        {
            Type type = ctor.DeclaringType;

            TestObject assemblyObject = new TestObject();
            assemblyObject.Assembly = type.Assembly;

            TestObject typeObject = new TestObject();
            typeObject.OriginalType = type;
            typeObject.Type = type;

            typeObject.AssemblyObject = assemblyObject;
            assemblyObject.Types.Add(typeObject);

            TestObject ctorObject = new TestObject();
            ctorObject.ConstructorInfo = ctor;
            ctorObject.AssemblyObject = assemblyObject;
            ctorObject.TypeObject = typeObject;
            typeObject.Constructors.Add(ctorObject);

            TestObjects.Add(assemblyObject);
        }

        /// <summary>
        /// Turns each not-yet-processed assembly in assemblyCollection into an assembly entry with
        /// one type entry per usable class.
        /// </summary>
        private void UpdateAll()
        {
            var problematicAssemblies = new List<Assembly>();
            // Skipping assemblies that already have an entry keeps repeated calls from duplicating
            // the tree.
            foreach (var assembly in assemblyCollection.Where(a => !TestObjects.Any(t => t.Assembly == a)))
            {
                // get all types from assembly that must not be abstract but can be sealed
                var types = GetAllAssemblyTypes(assembly);
                if (types != null)
                {
                    // Static classes are abstract and sealed in metadata, so they pass this
                    // filter, while abstract classes that are not sealed are left out; null
                    // entries from a partial type load are dropped here.
                    var validTypes = from t in types
                                     where t != null && t.IsClass && (t.IsAbstract == false || t.IsSealed == true)
                                     orderby t.Name
                                     select t;
                    // An assembly with no usable class, such as one holding only interfaces and
                    // enums, is reported to the user and marked for removal.
                    if (validTypes.Count() == 0)
                    {
                        string message = CrashTest.Net.Properties.Resources.ResourceManager.GetString("AssemblyDoesNotContain") ?? string.Empty;
                        Logger.LogForUser(string.Format(message, assembly.GetName().Name));
                        problematicAssemblies.Add(assembly);
                    }
                    else
                    {
                        TestObject assemblyObject = new TestObject();
                        assemblyObject.Assembly = assembly;
                        TestObjects.Add(assemblyObject);

                        // iterate over types in assembly
                        foreach (var type in validTypes)
                        {
                            CreateTypeObject(assemblyObject, type, typeof(Object));
                        }
                    }
                }
            }

            // Removal happens after the loop because the loop enumerates a Where query over
            // assemblyCollection, and changing the list during that enumeration would throw.
            foreach (var assembly in problematicAssemblies)
            {
                assemblyCollection.Remove(assembly);
            }
        }

        /// <summary>
        /// Returns every type the assembly can load, or null when loading fails for a reason other
        /// than missing dependencies.
        /// </summary>
        private List<Type> GetAllAssemblyTypes(Assembly assembly)
        {
            Type[] types = null;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException lex) // fallback
            {
                // When some types fail to load, Types still lists the ones that loaded and null in
                // the failed slots; the caller filters those nulls out.
                types = lex.Types;
            }
            catch (Exception ex)
            {
                Logger.Error("Fehler beim Laden der Typen: " + ex.Message);
                return null;
            }

            return new List<Type>(types);
        }

        /// <summary>
        /// Adds one type entry under assemblyObject with its constructors and methods chosen by the
        /// current Data.Flags, so flag changes only affect types created after them.
        /// </summary>
        public TestObject CreateTypeObject(TestObject assemblyObject, Type type, Type genericParameterType)
        {
            // create the type object and register it in the assemblyObject
            var typeObject = new TestObject();
            typeObject.OriginalType = type;
            // Generic definitions are closed with genericParameterType, which is Object for every
            // caller here; when CreateGenericType returns null the type is used as it is.
            typeObject.Type = Reflections.CreateGenericType(type, genericParameterType) ?? type;

            typeObject.AssemblyObject = assemblyObject;
            assemblyObject.Types.Add(typeObject);

            // add constructors to type object
            foreach (var info in typeObject.Type.GetConstructors(Data.Flags))
            {
                TestObject ctorObject = new TestObject();
                ctorObject.ConstructorInfo = info;

                ctorObject.AssemblyObject = assemblyObject;
                ctorObject.TypeObject = typeObject;
                typeObject.Constructors.Add(ctorObject);
            }

            // add methods to type object (skip "Object.Finalize")
            foreach (var info in typeObject.Type.GetMethods(Data.Flags))
            {
                // Matched by name only, so any method called Finalize is skipped, not just the
                // override of Object.Finalize.
                if (info.Name != "Finalize")
                {
                    TestObject methodObject = new TestObject();
                    methodObject.MethodInfo = info;

                    methodObject.AssemblyObject = assemblyObject;
                    methodObject.TypeObject = typeObject;
                    typeObject.Methods.Add(methodObject);
                }
            }

            return typeObject;
        }

        /// <summary>
        /// Delete all user-defined assemblies and their types and methods.
        /// </summary>
        public void Clear()
        {
            // Resets assemblies, the tree and the results; Data, the flags and the equivalence
            // classes stay as they are.
            AssemblyCollection.Clear();
            TestObjects.Clear();
            TestResults.Clear();
        }

        /// <summary>
        /// Cancels all calls.
        /// </summary>
        internal void AbortTest()
        {
            // Setting the flag makes GetThread return null, makes AddFinalTestResultAsync drop
            // results and makes WaitForAllThreadsToFinish abort the workers; since
            // StartTestInternal raises TestComplete again when it ends, handlers can see it twice
            // for one aborted run.
            UtilityTestMethods.AbortTesting = true;
            OnTestComplete();
        }

        /// <summary>
        /// Sets or clears one BindingFlags bit in Data.Flags, but clears it only while Data.Flags
        /// is numerically greater than that bit.
        /// </summary>
        private void SetFlag(bool value, BindingFlags flag)
        {
            // With Flags = Public|Instance (16+4=20), clearing Public gives Instance (4); with
            // Flags = Public alone (16), 16 > 16 fails and Public stays set.
            if (value)
                Data.Flags |= flag;
            else if (Data.Flags > flag)
                Data.Flags &= ~flag;
        }

        /// <summary>
        /// Appends the tree to target as plain strings: relative assembly path, type full names,
        /// parameter type full names and each member's IsInTest state, which Load matches back
        /// against freshly built entries.
        /// </summary>
        public void SetTestObjects(DataClass target, List<TestObject> testObjects, string directory)
        {
            foreach (TestObject assemblyItem in testObjects)
            {
                if (assemblyItem.IsAssembly)
                {
                    DataClass.AssemblyString assembly = new DataClass.AssemblyString();
                    // Replace removes every occurrence of directory, so an assembly at
                    // C:\proj\bin\Lib.dll saved beside C:\proj\run file becomes bin\Lib.dll.
                    assembly.AssemblyLocation = assemblyItem.Assembly.Location.Replace(directory, "");
                    foreach (TestObject typeItem in assemblyItem.Types)
                    {
                        if (typeItem.IsType)
                        {
                            DataClass.AssemblyString.TypeString type = new DataClass.AssemblyString.TypeString();
                            // Types are stored by FullName; Load finds them again by comparing
                            // this string with the rebuilt type entries.
                            type.Type = typeItem.Type.FullName;
                            foreach (TestObject ctorItem in typeItem.Constructors)
                            {
                                DataClass.AssemblyString.TypeString.ConstructorString ctor = new DataClass.AssemblyString.TypeString.ConstructorString();
                                foreach (ParameterInfo param in ctorItem.ConstructorInfo.GetParameters())
                                {
                                    // Parameter type full names in declaration order are what
                                    // separate overloads when Load restores selection states.
                                    ctor.ParameterTypes.Add(param.ParameterType.FullName);
                                }

                                ctor.IsInTest = ctorItem.IsInTest;
                                type.Constructors.Add(ctor);
                            }
                            foreach (TestObject methodItem in typeItem.Methods)
                            {
                                DataClass.AssemblyString.TypeString.MethodString method = new DataClass.AssemblyString.TypeString.MethodString();
                                method.Name = methodItem.MethodInfo.Name;
                                foreach (ParameterInfo param in methodItem.MethodInfo.GetParameters())
                                {
                                    method.ParameterTypes.Add(param.ParameterType.FullName);
                                }

                                method.IsInTest = methodItem.IsInTest;
                                type.Methods.Add(method);
                            }
                            assembly.Types.Add(type);
                        }
                    }
                    target.Assembly.Add(assembly);
                }
            }
        }

        /// <summary>
        /// Writes the exceptions list and the current tree into Data and serializes it to path; an
        /// empty path does nothing.
        /// </summary>
        internal void Save(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            // CreateOrOpen file
            FileStream fileStream = new FileStream(path, FileMode.Create);
            GZipStream compressionStream = new GZipStream(fileStream, CompressionMode.Compress);

            // The trailing backslash makes SetTestObjects strip the separator too, so the stored
            // location has no leading backslash and Path.Combine in Load can join it.
            string directory = Path.GetDirectoryName(path) + @"\";

            // Serialize it
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DataClass));
                // Backup State of CrashTest.Net (Assemblies and Types to test)
                Data.SetExceptions(ExceptionManagement.Instance.GetListOfSystemException());
                // SetTestObjects adds to the list, so an earlier save or load must not stay in it.
                Data.Assembly.Clear();
                // SetTestObjects writes into Data.Assembly, which the clear just above emptied, so
                // each save holds only the current tree.
                SetTestObjects(Data, Instance.TestObjects, directory);
                serializer.Serialize(fileStream, Data);
            }
            catch (SerializationException e)
            {
                Logger.Error(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }
            finally
            {
                // Closing the GZipStream also closes the FileStream it wraps, because it was
                // created without leaveOpen.
                compressionStream.Close();
            }
        }

        /// <summary>
        /// Replaces Data with the file's content, reloads the listed assemblies and restores each
        /// member's IsInTest state; an empty path does nothing.
        /// </summary>
        internal void Load(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            // Open file
            XmlSerializer serializer = new XmlSerializer(typeof(DataClass));
            // Opened outside the try, so a missing or locked file throws to the caller instead of
            // being logged.
            FileStream fileStream = new FileStream(path, FileMode.Open);
            GZipStream compressionStream = new GZipStream(fileStream, CompressionMode.Decompress);

            // in case of exception skip previous.
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, the reader does not fetch external
                // entities or other resources named inside the file.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                DataClass d = serializer.Deserialize(XmlReader.Create(fileStream, settings)) as DataClass;
                if (d != null)
                {
                    // Data, including its Flags, is replaced before AddAssembly runs, so the
                    // loaded flags decide which members the rebuilt tree lists.
                    Data = d;

                    // Restore State of CrashTest.Net (Assemblies and Types to test)
                    foreach (string id in Data.Exceptions)
                    {
                        try
                        {
                            // Names that cannot be resolved or registered are skipped silently, so
                            // one bad entry does not stop the rest of the load.
                            Type type = Type.GetType(id);
                            ExceptionManagement.Instance.AddException(type);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Relative locations are resolved against the save file's folder, the inverse
                    // of what Save strips: folder C:\proj plus bin\Lib.dll gives
                    // C:\proj\bin\Lib.dll.
                    string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                    foreach (var assemblyItem in Data.Assembly)
                    {
                        string file = Path.Combine(directory, assemblyItem.AssemblyLocation);
                        // AddAssembly builds fresh tree entries with IsInTest at their defaults;
                        // the matching below then copies the saved states onto them.
                        Instance.AddAssembly(file);
                        // The sandboxes resolve the tested assemblies through this list; a build
                        // step runs no test and has no main window.
                        if (Program.IsRunningWithoutMSBuild && !Main.Instance.LoadedAssemblies.Contains(file))
                            Main.Instance.LoadedAssemblies.Add(file);
                    }

                    // Pairs every saved type with every live type entry of the same full name
                    // across all assemblies, so identically named types in two assemblies both
                    // receive the saved states.
                    var typeQuery = from a in Data.Assembly
                                    from assemblyItem in Instance.TestObjects
                                    from type in a.Types
                                    from typeItem in assemblyItem.Types
                                    where type.Type == typeItem.Type.FullName
                                    select new { type, typeItem };
                    // Methods and constructors are matched apart, so a type without constructors
                    // (a static class) still gets its method states back.
                    foreach (var pair in typeQuery)
                    {
                        // A method matches when both its name and its ordered parameter type names
                        // agree, so each overload gets back its own state.
                        foreach (var item in from method in pair.type.Methods
                                             from methodItem in pair.typeItem.Methods
                                             where method.Name == methodItem.MethodInfo.Name &&
                                             method.ParameterTypes.OfType<string>().SequenceEqual(from par in methodItem.MethodInfo.GetParameters() select par.ParameterType.FullName)
                                             select new { methodItem, method })
                            item.methodItem.IsInTest = item.method.IsInTest;
                        // Constructors have no useful name to compare, so only the ordered
                        // parameter type names decide the match.
                        foreach (var item in from ctor in pair.type.Constructors
                                             from ctorItem in pair.typeItem.Constructors
                                             where ctor.ParameterTypes.OfType<string>().SequenceEqual(from par in ctorItem.ConstructorInfo.GetParameters() select par.ParameterType.FullName)
                                             select new { ctorItem, ctor })
                            item.ctorItem.IsInTest = item.ctor.IsInTest;
                    }
                }// if== null no backup available so nothing to do
            }
            catch (SerializationException e)
            {
                Logger.Error(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Unbekannter Fehler: " + e.Message);
            }
            finally
            {
                compressionStream.Close();
            }
        }

        /// <summary>
        /// Joins each true modifier with ", " and strips the final separator: a public static
        /// method gives "Public, Static".
        /// </summary>
        public static string GetAccessType(MethodBase info)
        {
            StringBuilder sb = new StringBuilder();
            // A protected internal non-virtual instance method sets none of these properties,
            // since it reports IsFamilyOrAssembly instead, and ends up as "Other".
            if (info.IsPrivate)
                sb.Append("Private, ");
            if (info.IsPublic)
                sb.Append("Public, ");
            if (info.IsStatic)
                sb.Append("Static, ");
            if (info.IsVirtual)
                sb.Append("Virtual, ");
            if (info.IsAbstract)
                sb.Append("Abstract, ");
            if (info.IsFamily)
                sb.Append("Protected, ");
            if (info.IsAssembly)
                sb.Append("Internal, ");

            // Remove last ", "
            if (sb.Length == 0)
                sb = new StringBuilder("Other");
            else
                sb.Remove(sb.Length - 2, 2);

            return sb.ToString();
        }

        /// <summary>
        /// Lists parameter types with their ToString names, such as "System.Int32, System.String";
        /// null or a parameterless method gives an empty string.
        /// </summary>
        public static string GetParameters(MethodBase info)
        {
            StringBuilder sb = new StringBuilder();
            if (info == null)
                return sb.ToString();

            foreach (ParameterInfo param in info.GetParameters())
            {
                sb.Append(param.ParameterType.ToString() + ", ");
            }

            // Remove last ", "
            if (sb.Length == 0)
                sb = new StringBuilder();
            else
                sb.Remove(sb.Length - 2, 2);

            return sb.ToString();
        }

        /// <summary>
        /// Builds a resource name from the kind of type plus a modifier suffix and returns null
        /// when no such resource exists.
        /// </summary>
        public static Image GetImage(Type type)
        {
            if (type == null)
                return null;

            string imageName = string.Empty;
            if (type.IsClass)
                imageName = "VSObject_Class";
            else if (type.IsInterface)
                imageName = "VSObject_Interface";
            // Sealed is checked first, so a sealed protected nested class gets the sealed icon; a
            // type that is neither class nor interface ends up with a name that is only a suffix.
            if (type.IsSealed)
                imageName += "_Sealed";
            else if (type.IsNestedFamily)
                imageName += "_Protected";
            else if (type.IsNotPublic)
                imageName += "_Private";
            // Magenta pixels are made transparent on the loaded bitmap before it is returned.
            Image image = (Image)CrashTest.Net.Properties.Resources.ResourceManager.GetObject(imageName);
            if (image == null)
            {
                return null;
            }
            ((Bitmap)image).MakeTransparent(Color.Magenta);
            return image;
        }

        /// <summary>
        /// Constructors always use the class icon, with a suffix only for private or protected; an
        /// internal constructor gets the plain icon.
        /// </summary>
        public static Image GetImage(ConstructorInfo ctor)
        {
            if (ctor == null)
                return null;
            string imageName = @"VSObject_Class";
            if (ctor.IsPrivate)
                imageName += "_Private";
            else if (ctor.IsFamily)
                imageName += "_Protected";
            Image image = (Image)CrashTest.Net.Properties.Resources.ResourceManager.GetObject(imageName);
            if (image == null)
            {
                return null;
            }
            ((Bitmap)image).MakeTransparent(Color.Magenta);
            return image;
        }

        /// <summary>
        /// Virtual methods get the overload icon; private and protected ones add their suffix.
        /// </summary>
        public static Image GetImage(MethodBase info)
        {
            if (info == null)
                return null;
            string imageName;
            if (info.IsVirtual)
                imageName = @"VSObject_MethodOverload";
            else
                imageName = @"VSObject_Method";
            if (info.IsPrivate)
                imageName += "_Private";
            else if (info.IsFamily)
                imageName += "_Protected";
            Image image = (Image)CrashTest.Net.Properties.Resources.ResourceManager.GetObject(imageName);
            if (image == null)
            {
                return null;
            }
            ((Bitmap)image).MakeTransparent(Color.Magenta);
            return image;
        }

        /// <summary>
        /// Returns the assembly icon with magenta made transparent, or null when the resource is
        /// absent.
        /// </summary>
        public static Image GetAssemblyImage()
        {
            string imageName = @"VSObject_";
            imageName += "Assembly";
            Image image = (Image)CrashTest.Net.Properties.Resources.ResourceManager.GetObject(imageName);

            if (image == null)
                return null;

            ((Bitmap)image).MakeTransparent(Color.Magenta);
            return image;
        }

        /// <summary>
        /// Picks the class icon for an AccessModifier value; any other value gets the plain class
        /// icon.
        /// </summary>
        public static Image GetTypeImage(AccessModifier access)
        {
            string imageName = @"VSObject_Class";
            switch (access)
            {
                case AccessModifier.PRIVATE:
                    imageName += "_Private";
                    break;
                case AccessModifier.PROTECTED:
                    imageName += "_Protected";
                    break;
                case AccessModifier.SEALED:
                    imageName += "_Sealed";
                    break;
                default:
                    break;
            }
            Image image = (Image)CrashTest.Net.Properties.Resources.ResourceManager.GetObject(imageName);
            if (image == null)
            {
                return null;
            }
            ((Bitmap)image).MakeTransparent(Color.Magenta);
            return image;
        }

        public static Image GetMethodImage(AccessModifier access)
        {
            string imageName;
            // VIRTUAL selects the overload icon and then falls to the default case, so it adds no
            // suffix.
            if (access == AccessModifier.VIRTUAL)
                imageName = @"VSObject_MethodOverload";
            else
                imageName = @"VSObject_Method";
            switch (access)
            {
                case AccessModifier.PRIVATE:
                    imageName += "_Private";
                    break;
                case AccessModifier.PROTECTED:
                    imageName += "_Protected";
                    break;
                default:
                    break;
            }
            Image image = (Image)CrashTest.Net.Properties.Resources.ResourceManager.GetObject(imageName);
            if (image == null)
            {
                return null;
            }
            ((Bitmap)image).MakeTransparent(Color.Magenta);
            return image;
        }

        /// <summary>
        /// Resets progress and results and starts the coordinator thread; this overload does not
        /// check whether a run is already going.
        /// </summary>
        public void StartTest()
        {
            TestProgress = 0;
            TestResults.Clear();
            thread = new Thread(StartTestInternal);

            // The abort flag is cleared before Start, otherwise GetThread would return null at
            // once and the new run would end without testing anything.
            UtilityTestMethods.AbortTesting = false;
            this.thread.Start();
        }

        /// <summary>
        /// Starts a run as StartTest() does. Returns false, and starts nothing, while a run is
        /// going or when no test object is selected.
        /// </summary>
        public bool StartTest(Thread startThread)
        {
            // Refuses to start while the coordinator thread is still alive or when no entry in
            // TestObjects reports IsInTest.
            if ((thread != null && thread.IsAlive) || !TestObjects.Exists(t => t.IsInTest))
                return false;
            StartTest();
            return true;
        }

        /// <summary>
        /// Blocks until the coordinator thread ends; it must follow a StartTest call, since thread
        /// is null before the first run.
        /// </summary>
        public void WaitForFinishingTest()
        {
            this.thread.Join();
        }

        /// <summary>
        /// Creates ot awaits the next ready thread from the thread pool.
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        private Thread GetThread(ParameterizedThreadStart start)
        {
            // Gets a pool slot for a new, not yet started thread: reuse the slot of a stopped
            // thread, else append while under numThreadsMax, else sleep 1 ms and retry; with a cap
            // of 4 and five types, the fifth waits until one worker stops.
            Thread thread = new Thread(start);
            bool ok = false;
            do
            {
                if (UtilityTestMethods.AbortTesting)
                {
                    return null;
                }

                // is pool has a available thread...
                for (int i = 0; i < threadPool.Count; i++)
                {
                    Thread t = threadPool[i];
                    // Only a stopped thread frees a slot; running, blocked or sleeping workers
                    // keep theirs.
                    if (t.ThreadState == ThreadState.Stopped)
                    {
                        threadPool[i] = thread;
                        ok = true;
                        break;
                    }
                }

                // there is no available thread create or wait
                if (!ok)
                {
                    // The pool grows by one slot per request up to numThreadsMax and never shrinks
                    // during a run.
                    if (threadPool.Count < numThreadsMax)
                    {
                        // create
                        threadPool.Add(thread);
                        ok = true;
                    }
                    else
                    {
                        // wait
                        Thread.Sleep(1);
                    }
                }
            }
            // wait for free thread or create one
            while (!ok);

            return thread;
        }

        /// <summary>
        /// On abort every pooled worker is aborted before the joins, so the coordinator does not
        /// wait for long-running tests.
        /// </summary>
        private void WaitForAllThreadsToFinish()
        {
            if (UtilityTestMethods.AbortTesting)
                threadPool.ForEach(t => t.Abort());

            threadPool.ForEach(t => t.Join());
        }

        /// <summary>
        /// Static guard against a run starting while another StartTestInternal is still running,
        /// such as tested code that starts a test through the code interface.
        /// </summary>
        static bool internalTestStarted = false;
        private void StartTestInternal()
        {
            // A nested start logs the error and returns without raising TestComplete and without
            // touching the guard held by the outer run.
            if (internalTestStarted)
            {
                Logger.Error("CrashTest.Net Code Interface is used within your selected test objects. This is not allowed!");
                return;
            }
            else
            {
                internalTestStarted = true;
            }

            #region multithreaded version

            // clear threadpool of old threads
            threadPool.Clear();

            // Test all selected TestObjects (Types) against all selected methods/ctors.
            try
            {
                // A type is tested when it is selected itself or when any of its methods or
                // constructors is.
                var testObjects = from a in TestObjects //test assembly
                                  from b in a.Types //test type
                                  where b.IsInTest || b.Methods.Any(t => t.IsInTest) || b.Constructors.Any(t => t.IsInTest)
                                  select b; //test type as TestObject
                foreach (var testObject in testObjects)
                {
                    // create Thread and assign it to a free slot in the rotating pool
                    Thread workerThread = GetThread(StartTestOnTestObjectThreaded);
                    // A null thread means the run was aborted while waiting for a slot, so no
                    // further types are queued.
                    if (workerThread == null)
                        break;
                    workerThread.Start(testObject);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            // wait for all threads to finish
            WaitForAllThreadsToFinish();

            #endregion

            // Raised after all workers have ended, on the posted SynchronizationContext when one
            // is set.
            OnTestComplete();
            // Cleared only after TestComplete, so a handler that starts a new run from this thread
            // would still be refused by the guard.
            internalTestStarted = false;
        }

        /// <summary>
        /// Worker body: runs one type's tests in a sandbox; exceptions are logged so one failing
        /// type does not end the thread with an unhandled exception.
        /// </summary>
        private void StartTestOnTestObjectThreaded(object o)
        {
            var testObject = (TestObject)o;
            try
            {
                // The sandbox receives Main's loaded assembly paths, the same list the resolver in
                // this class searches.
                UtilityTestMethods.TestInSandbox(testObject, Main.Instance.LoadedAssemblies);
            }
            catch (Exception e)
            {
                // Write errors when testing encounter exceptions
                Logger.Error(e.Message);
            }
        }

        #endregion
    }
}
