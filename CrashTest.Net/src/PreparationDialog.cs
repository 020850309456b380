/*
 * Runs the preparation view, where assemblies are loaded, shown as a checkable tree of types,
 * constructors and methods, and a test run is started. Assemblies come in through the file dialog,
 * a double-click on an empty tree, or drag and drop. AddFile registers each one with the shared
 * Test singleton and with Main's loaded list. UpdateAll then runs the background worker behind a
 * modal Loading dialog: DoWork adds nodes only for assemblies not yet at the root, ProgressChanged
 * feeds the dialog, and RunWorkerCompleted closes it. Check changes spread down to children and up
 * to parents, and the public, non-public and static checkboxes write flags into Test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Node = Aga.Controls.Tree.Node;
namespace CrashTest.Net
{
    // -------
    // PreparationDialog
    // -------
    //
    // Controller Klasse für GUI der Vorbereitung
    //
    // -------
    internal class PreparationDialog : DockContent
    {
        #region Private Fields

        /// <summary>
        /// speichert die Eigenschaften der Assembly
        /// </summary>
        private Test test = Test.Instance;

        /// <summary>
        /// das Model des TreeViews
        /// </summary>
        private TreeModel model = new TreeModel();

        /// <summary>
        /// der Dialog, der angezeigt wird, wenn Assemblies geladen werden
        /// </summary>
        private Loading loading;

        /// <summary>
        /// wenn true wird DoubleClick unterdrückt
        /// </summary>
        private bool suppressDoubleClick;

        #endregion

        #region Public Methods

        /// <summary>
        /// Konstruktur
        /// </summary>
        public PreparationDialog()
        {
            // InitializeComponent must run first, because the handlers attached below belong to
            // node controls it creates.
            InitializeComponent();

            // Every check change on a tree node runs the child and parent propagation for the
            // clicked node.
            this.nchk_IsInTest.CheckStateChanged +=
            new EventHandler<TreePathEventArgs>(nchk_IsInTest_CheckStateChanged);

            //Anzeige der ComboBox im TreView
            this.ncb_generic.IsVisibleValueNeeded +=
            new EventHandler<NodeControlValueEventArgs>(ncb_generic_IsVisibleValueNeeded);

            //Anzeige der Checkbox im TreeView
            this.nchk_IsInTest.IsVisibleValueNeeded +=
            new EventHandler<NodeControlValueEventArgs>(nchk_IsInTest_IsVisibleValueNeeded);
        }

        /// <summary>
        /// lädt alle assemblies
        /// </summary>
        internal void UpdateAll()
        {
            
            //cancel bzw. nachricht
            loading = new Loading();
            // The worker reads loading.Cancellation for each type, so loading must be assigned
            // before RunWorkerAsync starts.
            loading.StartPosition = FormStartPosition.CenterParent;

            //asynchrones laden der assembliy im TreeView
            this.bw_addAssemblies.RunWorkerAsync();
            // ShowDialog blocks here until RunWorkerCompleted calls loading.Close, so the worker
            // has to be started before the dialog is shown.
            loading.ShowDialog(Main.Instance);
            // Disposed once the modal dialog returns; each UpdateAll creates its own Loading
            // instance.
            loading.Dispose();

        }

        /// <summary>
        /// hiermit kann eine Assembly wieder aus dem Test entfernt werden
        /// </summary>
        /// <param name="path"></param>
        private void RemoveAssemblyFromCollection(String path)
        {
            try
            {
                // LoadFile yields the Assembly object that RemoveAssembly matches against; any
                // failure, such as a missing file, is only logged.
                test.RemoveAssembly(Assembly.LoadFile(path));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// löscht die gesamte Liste
        /// </summary>
        public void Clear()
        {
            // Replaces both the field and the tree's model, so the next DoWork, which assigns the
            // field to the tree, starts from an empty tree.
            tv_testobjects.Model = model = new TreeModel();
            test.Clear();
        }

        /// <summary>
        /// Fügt Assembly von einem Pfad hinzu
        /// </summary>
        /// <param name="path"></param>
        private bool AddFile(String path)
        {
            // Checked before AddAssembly so the result tells whether the path was new; callers
            // rebuild the tree only when at least one call returns true.
            bool existingItem =
                test.AssemblyCollection.Exists(delegate(Assembly a) { return a.Location == path; });

            // The path is passed to AddAssembly even when it is already in the collection; Main's
            // list receives each path only once.
            test.AddAssembly(path);
            if (!Main.Instance.LoadedAssemblies.Contains(path))
                Main.Instance.LoadedAssemblies.Add(path);
            return !existingItem;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// setzt den Zustand von child und ihren childs
        /// </summary>
        /// <param name="clickedNode"></param>
        private void SetParentAndChildCheckedState(TestObjectNode clickedNode)
        {
            // Children are set first, then parents, so each parent is computed from its children's
            // final states.
            SetChildState(clickedNode);

            if (clickedNode.Parent == null)
                return;

            SetParentState(clickedNode);
        }

        /// <summary>
        /// setzt den Zustand von child und ihren childs
        /// </summary>
        /// <param name="clickedNode"></param>
        private void SetChildState(Node clickedNode)
        {
            // Recursion ends at leaves, whose Nodes collection is empty, or on a null node.
            if (clickedNode == null)
                return;

            foreach (Node childNode in clickedNode.Nodes)
            {
                // Every descendant copies the clicked node's state. Checking a type node checks
                // all its constructors and methods.
                childNode.CheckState = clickedNode.CheckState;
                SetChildState(childNode);
            }
        }

        /// <summary>
        /// setzten Zustand von parant und seinen parents
        /// </summary>
        /// <param name="clickedNode"></param>
        private void SetParentState(Node clickedNode)
        {

            // Stops once the root is reached.
            if (clickedNode == null || clickedNode.Parent == null)
                return;

            Node tmpParent = clickedNode.Parent;
            CheckState status = clickedNode.CheckState;

            // The parent takes the state its children share, or Indeterminate if any child
            // differs. For example, two Checked methods and one Unchecked give an Indeterminate
            // type; three Checked give Checked. The recursion then carries the result up to the
            // assembly node.
            foreach (Node c in tmpParent.Nodes)
            {
                if (c.CheckState != status)
                {
                    status = CheckState.Indeterminate;
                    break;
                }
            }

            tmpParent.CheckState = status;
            SetParentState(tmpParent);
        }

        /// <summary>
        /// führt die Tests durch
        /// </summary>
        public void StartTest()
        {
            // Needs at least one TestObject with IsInTest set; otherwise only a localized message
            // is shown and no result dialog opens.
            if (!test.TestObjects.Exists(delegate(TestObject t) { return t.IsInTest; }))
            {
                ShowMessageBox("NoObjectsAvailable");
                return;
            }

            // The result dialog is docked before the run starts.
            ResultDialog rd = new ResultDialog();
            rd.Show(Main.Instance.DockPanel);

            Test.Instance.StartTest();
        }

        /// <summary>
        /// zeigt MessageBox an
        /// </summary>
        /// <param name="keyWord"></param>
        private static void ShowMessageBox(string keyWord)
        {
            // The keyword is a resource key, and the localized text is looked up from the project
            // resources.
            string description = Properties.Resources.ResourceManager.GetString(keyWord);
            MessageBox.Show(description, "CrashTest.Net");
        }

        /// <summary>
        /// Die comboBox wird bei diesem Event für die genericNodes aktiv geschaltet
        /// </summary>
        private void ncb_generic_IsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            // The combobox is hidden by default and shown only for type nodes whose Type is
            // generic. When a tag is not a TestObjectNode, the ?? substitutes a node wrapping an
            // empty TestObject.
            e.Value = false;
            TestObjectNode node = (e.Node.Tag as TestObjectNode) ?? new TestObjectNode(new TestObject());

            TestObject tmpType = node.UnderlayingTestObject;
            if (node != null && tmpType.IsType && tmpType.Type.IsGenericType)
                e.Value = true;
        }

        /// <summary>
        /// Checkbox in Baumansicht
        /// </summary>
        /// <param name="sender">object, das das Event ausgelößt hat</param>
        /// <param name="e">aktuelles NodeElement</param>
        private void nchk_IsInTest_IsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
        {
        }

        /// <summary>
        /// wurde aufgerufen, wenn eine comboBox sich ändert, die die generics verwaltet
        /// </summary>
        private void typeNode_GenericChanged(TestObjectNode sender, EventArgs e)
        {
            // Rebuilds the type for the chosen generic argument. The old type object is removed
            // from its assembly object's Types, and a new one is created from the original type
            // plus the Type resolved by name from the combobox entry.
            TestObject tmpObj = sender.UnderlayingTestObject.AssemblyObject;
            Type originalType = sender.UnderlayingTestObject.OriginalType;
            Type generic = Type.GetType(sender.GenericType);

            tmpObj.Types.Remove(sender.UnderlayingTestObject);
            sender.UnderlayingTestObject = Test.Instance.CreateTypeObject(tmpObj, originalType, generic);

            #region Konstruktoren und Methoden zuweisen
            // The old constructor and method nodes describe the previous type object, so they are
            // cleared and rebuilt from the new one.
            sender.Nodes.Clear();
            TestObject tmpTypeObj = sender.UnderlayingTestObject;
            TestObjectNode tmpNode;
            foreach (TestObject tmpCTObj in tmpTypeObj.Constructors)
            {
                tmpNode = new TestObjectNode(tmpCTObj);
                tmpNode.Image = Test.GetImage(tmpCTObj.ConstructorInfo);
                sender.Nodes.Add(tmpNode);
            }
            foreach (TestObject tmpMetObj in tmpTypeObj.Methods)
            {
                tmpNode = new TestObjectNode(tmpMetObj);
                tmpNode.Image = Test.GetImage(tmpMetObj.MethodInfo);
                sender.Nodes.Add(tmpNode);
            }
            #endregion
        }

        /// <summary>
        /// lädt eine Assembly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LoadAssembly(object sender, EventArgs e)
        {
            // Becomes true once any selected file turns out to be new.
            bool addedNewAssembly = false;

            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();

                // Only .exe and .dll files are offered, and several may be picked at once.
                openFileDialog1.Filter = "*.exe; *.dll|*.exe; *.dll";
                openFileDialog1.Multiselect = true;
                openFileDialog1.RestoreDirectory = true;

                // If the dialog is cancelled, FileNames is empty and the loop adds nothing.
                openFileDialog1.ShowDialog(Main.Instance);

                foreach (String name in openFileDialog1.FileNames)
                {
                    if (AddFile(name) && !addedNewAssembly)
                        addedNewAssembly = true;
                }

                // The tree is rebuilt only when something new was added, but the last root node is
                // expanded in either case.
                if (addedNewAssembly) UpdateAll();
                ExpandLastObject();
            }
            catch (Exception ex)
            {
                Logger.Error("Typ: " + ex.ToString() + " Msg: " + ex.Message);
            }
        }

        /// <summary>
        /// Klappt den letzten Node im Tree auf.
        /// </summary>
        private void ExpandLastObject()
        {
            // DoWork appends assembly nodes, so the last root child is the most recently added
            // assembly.
            if (tv_testobjects.Root != null && tv_testobjects.Root.Children.Count > 0)
                tv_testobjects.Root.Children[tv_testobjects.Root.Children.Count - 1].Expand();
        }

        /// <summary>
        /// wenn Status der Checkbox für static changed wird das hier geändert
        /// </summary>
        private void chk_static_CheckedChanged(object sender, EventArgs e)
        {
            // Each checkbox writes its flag into Test on every change; the designer starts all
            // three checked.
            test.FlagStatic = chk_static.Checked;
        }

        /// <summary>
        /// Status checkbox für private und protected wird hier geändert
        /// </summary>
        private void chk_nonpublic_CheckedChanged(object sender, EventArgs e)
        {
            test.FlagPrivateProtected = chk_nonpublic.Checked;
        }

        /// <summary>
        /// Status checkbox für public wird hier geändert
        /// </summary>
        private void chk_public_CheckedChanged(object sender, EventArgs e)
        {
            test.FlagPublic = chk_public.Checked;
        }

        /// <summary>
        /// hotkeys
        /// </summary>
        private void PreparationDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter starts the test. KeyPreview, set in the designer, lets the form see the
            // key before the focused control does.
            if (e.Control && e.KeyCode == Keys.Return)
            {
                StartTest();
            }
        }
        #endregion

        /// <summary>
        /// Checkbox Ändern event
        /// für trace
        /// </summary>
        private void nchk_IsInTest_CheckStateChanged(object sender, TreePathEventArgs e)
        {
            // LastNode is the node whose box changed; the cast relies on the model holding only
            // TestObjectNode nodes.
            TestObjectNode node = (TestObjectNode)e.Path.LastNode;
            SetParentAndChildCheckedState(node);

        }

        #region Event Handler

        /// <summary>
        /// Der Start Test KnopF
        /// </summary>
        private void btn_runTest_Click(object sender, EventArgs e)
        {

            StartTest();
        }

        private void tv_testobjects_DoubleClick(object sender, EventArgs e)
        {
            // A double-click with nothing selected opens the file dialog and arms
            // suppressDoubleClick for the NodeMouseDoubleClick handler.
            if (tv_testobjects.SelectedNodes.Count == 0)
            {
                suppressDoubleClick = true;
                LoadAssembly(null, null);
            }
        }

        /// <summary>
        /// Schalt den DoubleCLick-Ereignis im TreView ab um das Eigelappen der Knoten zu ermöglichen
        /// </summary>
        private void tv_testobjects_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            // While the flag is set, the next node double-click collapses that node and clears the
            // flag, so it acts only once.
            if (suppressDoubleClick)
            {
                suppressDoubleClick = false;
                e.Node.IsExpanded = false;
            }
        }

        private void tv_testobjects_DragDrop(object sender, DragEventArgs e)
        {
            // Only file drops are handled; other data is ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                bool addedNewAssembly = false;
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                
                foreach (string path in fileNames)
                {
                    // .ctn files go to Test.Load and always count as a change, so the tree is
                    // rebuilt. All other paths are added as assemblies through AddFile.
                    if (path.EndsWith(".ctn"))
                    {
                        Test.Instance.Load(path);
                        addedNewAssembly = true;
                    } 
                    else if (AddFile(path) && !addedNewAssembly)
                        addedNewAssembly = true;
                }
                
                if (addedNewAssembly) UpdateAll();
                ExpandLastObject();
            }
        }
        
        private void tv_testobjects_DragEnter(object sender, DragEventArgs e)
        {
            // The Copy effect is set only for file drops; any other drag keeps the default effect
            // and cannot be dropped.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void tv_testobjects_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes only assembly nodes from the selection. They are collected first so
            // the model is not changed while SelectedNodes is enumerated.
            if (tv_testobjects.SelectedNodes.Count > 0 && e.KeyCode == Keys.Delete)
            {
                List<TestObjectNode> list =
                    new List<TestObjectNode>();

                {
                    foreach (TreeNodeAdv node in tv_testobjects.SelectedNodes)
                    {
                        TestObjectNode tmpValue = node.Tag as TestObjectNode;
                        if (tmpValue != null)
                        {
                            TestObject t = tmpValue.UnderlayingTestObject;
                            if (t.IsAssembly) list.Add(tmpValue);
                        }
                    }

                    // This local shadows the field and refers to the model the tree currently
                    // shows.
                    TreeModel model = (TreeModel)tv_testobjects.Model;
                    foreach (TestObjectNode node in list)
                    {
                        model.Nodes.Remove(node);
                        test.RemoveAssembly(node.UnderlayingTestObject.Assembly);
                    }
                }
            }
        }

        private void bw_addAssemblies_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            // Test.Instance is read again, so the field refers to the singleton's current
            // instance.
            test = Test.Instance;
            var bwork = sender as System.ComponentModel.BackgroundWorker;
            if (sender == null)
            {
                return;
            }
            // typeIndex is reset for each assembly, so the percentage counts that assembly's
            // types.
            int typeIndex = 0;
            // Assigns the field model to the tree; after Clear this is a fresh, empty model.
            tv_testobjects.Model = model;

            //Die Liste aller TestObjekte, die auf der Oberfläche angezeigt wird
            List<TestObject> liste_vorhanden = new List<TestObject>();
            TestObjectNode tob;
            // Collects the test objects already shown at the root. Later UpdateAll calls then add
            // only assemblies that are missing, rather than duplicating the existing ones.
            foreach (TreeNodeAdv tn in tv_testobjects.Root.Children)
            {
                tob = tn.Tag as TestObjectNode;
                if (tob != null)
                {
                    liste_vorhanden.Add(tob.UnderlayingTestObject);
                }
            }

            // Redraw stays suspended until EndUpdate, which is called on cancel, at the normal
            // end, and in RunWorkerCompleted on error.
            tv_testobjects.BeginUpdate();
            TestObjectNode tmpAssNode, tmpTypeNode, tmpTONode, tmpTMNode;
            foreach (TestObject tmpAssObj in test.TestObjects) 
            {
                if (!liste_vorhanden.Contains(tmpAssObj))
                {
                    #region Assembly-Knoten und Type/Constructor/Method-Knoten anlegen

                    tmpAssNode = new TestObjectNode(tmpAssObj);
                    tmpAssNode.Image = Test.GetAssemblyImage();
                    model.Nodes.Add(tmpAssNode);
                    typeIndex = 0;
                    foreach (TestObject tmpTypeObj in tmpAssObj.Types)
                    {
                        tmpTypeNode = new TestObjectNode(tmpTypeObj);
                        // The percentage is computed before the increment. Four types report 0,
                        // 25, 50 and 75, so 100 is never reported, and Count is at least one
                        // inside this loop.
                        bwork.ReportProgress(typeIndex++ * 100 / tmpAssObj.Types.Count, tmpTypeObj);
                        try
                        {
                            // Cancellation is checked once per type. The worker returns at once,
                            // leaving the current assembly partly filled and any later assemblies
                            // unadded.
                            if (loading.Cancellation)
                            {
                                bwork.CancelAsync();
                                tv_testobjects.EndUpdate();
                                return;
                            }

                            // Changing this node's generic combobox will rebuild its children
                            // through typeNode_GenericChanged.
                            tmpTypeNode.GenericChanged +=
                                new TestObjectNode.genericChangedDelegate(typeNode_GenericChanged);
                            tmpTypeNode.Image = Test.GetImage(tmpTypeObj.Type);
                            tmpAssNode.Nodes.Add(tmpTypeNode);
                            foreach (TestObject tmpCTObj in tmpTypeObj.Constructors)
                            {
                                tmpTONode = new TestObjectNode(tmpCTObj);
                                tmpTONode.Image = Test.GetImage(tmpCTObj.ConstructorInfo);
                                tmpTypeNode.Nodes.Add(tmpTONode);
                                // A node starts checked when its object is in the test. The
                                // propagation then brings the type and assembly nodes into line.
                                if (tmpCTObj.IsInTest) tmpTONode.CheckState = CheckState.Checked;
                                SetParentAndChildCheckedState(tmpTONode);
                            }
                            foreach (TestObject tmpMetObj in tmpTypeObj.Methods)
                            {
                                tmpTMNode = new TestObjectNode(tmpMetObj);
                                tmpTMNode.Image = Test.GetImage(tmpMetObj.MethodInfo);
                                tmpTypeNode.Nodes.Add(tmpTMNode);
                                if (tmpMetObj.IsInTest) tmpTMNode.CheckState = CheckState.Checked;
                                SetParentAndChildCheckedState(tmpTMNode);
                            }
                        }
                        catch (Exception excp)
                        {
                            // A type that fails to build is logged and its partial node removed;
                            // the loop continues with the next type.
                            Logger.Error(excp.Message);
                            tmpAssNode.Nodes.Remove(tmpTypeNode);
                        }
                    }

                    #endregion
                }
            }
            tv_testobjects.EndUpdate();
        }

        private void bw_addAssemblies_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // UserState is the type object passed to ReportProgress; anything that is not a type
            // is ignored.
            TestObject TO = e.UserState as TestObject;

            if (TO == null || TO.IsType == false)
                return;

            loading.Assembly = TO.AssemblyObject.Assembly.GetName().Name;
            loading.Type = TO.Type.Name;
            loading.Percent = e.ProgressPercentage;
        }

        private void bw_addAssemblies_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A failure outside the per-type handling ends DoWork early: it is logged, and the
            // tree leaves its update mode.
            if (e.Error != null)
            {
                tv_testobjects.EndUpdate();
                Logger.Error(e.Error.Message);
            }
            // Closing the dialog ends the ShowDialog call in UpdateAll, which then disposes it.
            loading.Close();
        }

        private void btn_runTest_LocationChanged(object sender, EventArgs e)
        {

            //Hält den Knopf am rechten Rand des Dialogs
            Point tmpLoc = this.btn_runTest.Location;
            // Keeps the button's right edge 9 pixels inside the dialog's width, while leaving its
            // Y position unchanged.
            tmpLoc.X = this.Width - this.btn_runTest.Width - 9;
            this.btn_runTest.Location = tmpLoc;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Node controls read CheckState, Image, Text, GenericType, AccessorString,
        /// ReturnTypeString and ParameterString from each tree node by property name.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox gb_all;
        private ContextMenuStrip ctx_ctor;
        private ToolStripMenuItem alsKonstruktorFürTestsBenutzenToolStripMenuItem;
        private HelpProvider hp_help;
        private TreeColumn tc_testobject;
        private NodeCheckBox nchk_IsInTest;
        private NodeIcon n_objImage;
        private NodeTextBox ntxt_name;
        private TreeColumn tc_returnValue;
        private NodeTextBox ntxt_returnvalue;
        private TreeColumn tc_parameter;
        private NodeTextBox ntxt_parameter;
        /// <summary>
        /// Its drop-down lists System.Object, System.String and System.Int32, names that
        /// typeNode_GenericChanged resolves with Type.GetType.
        /// </summary>
        private NodeComboBox ncb_generic;
        private TreeColumn tc_accessor;
        private NodeTextBox ntxt_accessor;
        private TreeViewAdv tv_testobjects;
        private Panel panel2;
        private CheckBox chk_public;
        private CheckBox chk_nonpublic;
        private Button btn_runTest;
        private CheckBox chk_static;
        /// <summary>
        /// Progress reporting and cancellation are enabled in the designer; DoWork's ReportProgress
        /// and CancelAsync calls rely on them.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bw_addAssemblies;

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the context menu created with it, so the menu is disposed here
            // along with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisiert die Steuerelemente
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreparationDialog));
            this.gb_all = new GroupBox();
            this.tv_testobjects = new TreeViewAdv();
            this.tc_testobject = new TreeColumn();
            this.tc_accessor = new TreeColumn();
            this.tc_returnValue = new TreeColumn();
            this.tc_parameter = new TreeColumn();
            this.nchk_IsInTest = new NodeCheckBox();
            this.n_objImage = new NodeIcon();
            this.ntxt_name = new NodeTextBox();
            this.ncb_generic = new NodeComboBox();
            this.ntxt_accessor = new NodeTextBox();
            this.ntxt_returnvalue = new NodeTextBox();
            this.ntxt_parameter = new NodeTextBox();
            this.panel2 = new Panel();
            this.chk_public = new CheckBox();
            this.chk_nonpublic = new CheckBox();
            this.btn_runTest = new Button();
            this.chk_static = new CheckBox();
            this.ctx_ctor = new ContextMenuStrip(this.components);
            this.alsKonstruktorFürTestsBenutzenToolStripMenuItem = new ToolStripMenuItem();
            this.hp_help = new HelpProvider();
            this.bw_addAssemblies = new System.ComponentModel.BackgroundWorker();
            this.gb_all.SuspendLayout();
            this.panel2.SuspendLayout();
            this.ctx_ctor.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_all
            // 
            this.gb_all.AccessibleDescription = null;
            this.gb_all.AccessibleName = null;
            resources.ApplyResources(this.gb_all, "gb_all");
            this.gb_all.BackgroundImage = null;
            this.gb_all.Controls.Add(this.tv_testobjects);
            this.gb_all.Controls.Add(this.panel2);
            this.gb_all.Font = null;
            this.hp_help.SetHelpKeyword(this.gb_all, null);
            this.hp_help.SetHelpNavigator(this.gb_all, (HelpNavigator)resources.GetObject("gb_all.HelpNavigator"));
            this.hp_help.SetHelpString(this.gb_all, null);
            this.gb_all.Name = "gb_all";
            this.hp_help.SetShowHelp(this.gb_all, (bool)resources.GetObject("gb_all.ShowHelp"));
            this.gb_all.TabStop = false;
            // 
            // tv_testobjects
            // 
            this.tv_testobjects.AccessibleDescription = null;
            this.tv_testobjects.AccessibleName = null;
            this.tv_testobjects.AllowDrop = true;
            resources.ApplyResources(this.tv_testobjects, "tv_testobjects");
            this.tv_testobjects.BackColor = SystemColors.Window;
            this.tv_testobjects.BackgroundImage = null;
            this.tv_testobjects.Columns.Add(this.tc_testobject);
            this.tv_testobjects.Columns.Add(this.tc_accessor);
            this.tv_testobjects.Columns.Add(this.tc_returnValue);
            this.tv_testobjects.Columns.Add(this.tc_parameter);
            this.tv_testobjects.DefaultToolTipProvider = null;
            this.tv_testobjects.DragDropMarkColor = Color.Black;
            this.tv_testobjects.DragDropMarkWidth = 0F;
            this.tv_testobjects.Font = null;
            this.tv_testobjects.FullRowSelect = true;
            this.hp_help.SetHelpKeyword(this.tv_testobjects, null);
            this.hp_help.SetHelpNavigator(this.tv_testobjects, (HelpNavigator)resources.GetObject("tv_testobjects.HelpNavigator"));
            this.hp_help.SetHelpString(this.tv_testobjects, null);
            this.tv_testobjects.HighlightDropPosition = false;
            this.tv_testobjects.LineColor = SystemColors.ControlDark;
            this.tv_testobjects.Model = null;
            this.tv_testobjects.Name = "tv_testobjects";
            this.tv_testobjects.NodeControls.Add(this.nchk_IsInTest);
            this.tv_testobjects.NodeControls.Add(this.n_objImage);
            this.tv_testobjects.NodeControls.Add(this.ntxt_name);
            this.tv_testobjects.NodeControls.Add(this.ncb_generic);
            this.tv_testobjects.NodeControls.Add(this.ntxt_accessor);
            this.tv_testobjects.NodeControls.Add(this.ntxt_returnvalue);
            this.tv_testobjects.NodeControls.Add(this.ntxt_parameter);
            this.tv_testobjects.SelectedNode = null;
            this.tv_testobjects.SelectionMode = TreeSelectionMode.Multi;
            this.hp_help.SetShowHelp(this.tv_testobjects, (bool)resources.GetObject("tv_testobjects.ShowHelp"));
            this.tv_testobjects.UseColumns = true;
            this.tv_testobjects.NodeMouseDoubleClick += new EventHandler<TreeNodeAdvMouseEventArgs>(this.tv_testobjects_NodeMouseDoubleClick);
            this.tv_testobjects.DoubleClick += new EventHandler(this.tv_testobjects_DoubleClick);
            this.tv_testobjects.DragDrop += new DragEventHandler(this.tv_testobjects_DragDrop);
            this.tv_testobjects.DragEnter += new DragEventHandler(this.tv_testobjects_DragEnter);
            this.tv_testobjects.KeyDown += new KeyEventHandler(this.tv_testobjects_KeyDown);
            // 
            // tc_testobject
            // 
            resources.ApplyResources(this.tc_testobject, "tc_testobject");
            this.tc_testobject.Name = "tc_testobject";
            this.tc_testobject.SortOrder = SortOrder.None;
            this.tc_testobject.TooltipText = null;
            // 
            // tc_accessor
            // 
            resources.ApplyResources(this.tc_accessor, "tc_accessor");
            this.tc_accessor.Name = "tc_accessor";
            this.tc_accessor.SortOrder = SortOrder.None;
            this.tc_accessor.TooltipText = null;
            // 
            // tc_returnValue
            // 
            resources.ApplyResources(this.tc_returnValue, "tc_returnValue");
            this.tc_returnValue.Name = "tc_returnValue";
            this.tc_returnValue.SortOrder = SortOrder.None;
            this.tc_returnValue.TooltipText = null;
            // 
            // tc_parameter
            // 
            resources.ApplyResources(this.tc_parameter, "tc_parameter");
            this.tc_parameter.Name = "tc_parameter";
            this.tc_parameter.SortOrder = SortOrder.None;
            this.tc_parameter.TooltipText = null;
            // 
            // nchk_IsInTest
            // 
            this.nchk_IsInTest.DataPropertyName = "CheckState";
            this.nchk_IsInTest.LeftMargin = 0;
            this.nchk_IsInTest.ParentColumn = this.tc_testobject;
            // 
            // n_objImage
            // 
            this.n_objImage.DataPropertyName = "Image";
            this.n_objImage.LeftMargin = 1;
            this.n_objImage.ParentColumn = this.tc_testobject;
            // 
            // ntxt_name
            // 
            this.ntxt_name.DataPropertyName = "Text";
            this.ntxt_name.EditEnabled = false;
            this.ntxt_name.IncrementalSearchEnabled = true;
            this.ntxt_name.LeftMargin = 3;
            this.ntxt_name.ParentColumn = this.tc_testobject;
            this.ntxt_name.Trimming = StringTrimming.Character;
            // 
            // ncb_generic
            // 
            this.ncb_generic.DataPropertyName = "GenericType";
            ((List<object>)this.ncb_generic.DropDownItems).Add("System.Object");
            ((List<object>)this.ncb_generic.DropDownItems).Add("System.String");
            ((List<object>)this.ncb_generic.DropDownItems).Add("System.Int32");
            this.ncb_generic.IncrementalSearchEnabled = true;
            this.ncb_generic.LeftMargin = 3;
            this.ncb_generic.ParentColumn = this.tc_testobject;
            // 
            // ntxt_accessor
            // 
            this.ntxt_accessor.DataPropertyName = "AccessorString";
            this.ntxt_accessor.IncrementalSearchEnabled = true;
            this.ntxt_accessor.LeftMargin = 3;
            this.ntxt_accessor.ParentColumn = this.tc_accessor;
            this.ntxt_accessor.Trimming = StringTrimming.Character;
            // 
            // ntxt_returnvalue
            // 
            this.ntxt_returnvalue.DataPropertyName = "ReturnTypeString";
            this.ntxt_returnvalue.EditEnabled = false;
            this.ntxt_returnvalue.IncrementalSearchEnabled = true;
            this.ntxt_returnvalue.LeftMargin = 3;
            this.ntxt_returnvalue.ParentColumn = this.tc_returnValue;
            this.ntxt_returnvalue.Trimming = StringTrimming.Character;
            // 
            // ntxt_parameter
            // 
            this.ntxt_parameter.DataPropertyName = "ParameterString";
            this.ntxt_parameter.EditEnabled = false;
            this.ntxt_parameter.IncrementalSearchEnabled = true;
            this.ntxt_parameter.LeftMargin = 3;
            this.ntxt_parameter.ParentColumn = this.tc_parameter;
            this.ntxt_parameter.Trimming = StringTrimming.Character;
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.chk_public);
            this.panel2.Controls.Add(this.chk_nonpublic);
            this.panel2.Controls.Add(this.btn_runTest);
            this.panel2.Controls.Add(this.chk_static);
            this.panel2.Font = null;
            this.hp_help.SetHelpKeyword(this.panel2, null);
            this.hp_help.SetHelpNavigator(this.panel2, (HelpNavigator)resources.GetObject("panel2.HelpNavigator"));
            this.hp_help.SetHelpString(this.panel2, null);
            this.panel2.Name = "panel2";
            this.hp_help.SetShowHelp(this.panel2, (bool)resources.GetObject("panel2.ShowHelp"));
            // 
            // chk_public
            // 
            this.chk_public.AccessibleDescription = null;
            this.chk_public.AccessibleName = null;
            resources.ApplyResources(this.chk_public, "chk_public");
            this.chk_public.BackgroundImage = null;
            this.chk_public.Checked = true;
            this.chk_public.CheckState = CheckState.Checked;
            this.chk_public.Font = null;
            this.hp_help.SetHelpKeyword(this.chk_public, null);
            this.hp_help.SetHelpNavigator(this.chk_public, (HelpNavigator)resources.GetObject("chk_public.HelpNavigator"));
            this.hp_help.SetHelpString(this.chk_public, null);
            this.chk_public.Name = "chk_public";
            this.hp_help.SetShowHelp(this.chk_public, (bool)resources.GetObject("chk_public.ShowHelp"));
            this.chk_public.UseVisualStyleBackColor = true;
            this.chk_public.CheckedChanged += new EventHandler(this.chk_public_CheckedChanged);
            // 
            // chk_nonpublic
            // 
            this.chk_nonpublic.AccessibleDescription = null;
            this.chk_nonpublic.AccessibleName = null;
            resources.ApplyResources(this.chk_nonpublic, "chk_nonpublic");
            this.chk_nonpublic.BackgroundImage = null;
            this.chk_nonpublic.Checked = true;
            this.chk_nonpublic.CheckState = CheckState.Checked;
            this.chk_nonpublic.Font = null;
            this.hp_help.SetHelpKeyword(this.chk_nonpublic, null);
            this.hp_help.SetHelpNavigator(this.chk_nonpublic, (HelpNavigator)resources.GetObject("chk_nonpublic.HelpNavigator"));
            this.hp_help.SetHelpString(this.chk_nonpublic, null);
            this.chk_nonpublic.Name = "chk_nonpublic";
            this.hp_help.SetShowHelp(this.chk_nonpublic, (bool)resources.GetObject("chk_nonpublic.ShowHelp"));
            this.chk_nonpublic.UseVisualStyleBackColor = true;
            this.chk_nonpublic.CheckedChanged += new EventHandler(this.chk_nonpublic_CheckedChanged);
            // 
            // btn_runTest
            // 
            this.btn_runTest.AccessibleDescription = null;
            this.btn_runTest.AccessibleName = null;
            resources.ApplyResources(this.btn_runTest, "btn_runTest");
            this.btn_runTest.BackgroundImage = null;
            this.hp_help.SetHelpKeyword(this.btn_runTest, null);
            this.hp_help.SetHelpNavigator(this.btn_runTest, (HelpNavigator)resources.GetObject("btn_runTest.HelpNavigator"));
            this.hp_help.SetHelpString(this.btn_runTest, null);
            this.btn_runTest.Name = "btn_runTest";
            this.hp_help.SetShowHelp(this.btn_runTest, (bool)resources.GetObject("btn_runTest.ShowHelp"));
            this.btn_runTest.UseVisualStyleBackColor = true;
            this.btn_runTest.LocationChanged += new EventHandler(this.btn_runTest_LocationChanged);
            this.btn_runTest.Click += new EventHandler(this.btn_runTest_Click);
            // 
            // chk_static
            // 
            this.chk_static.AccessibleDescription = null;
            this.chk_static.AccessibleName = null;
            resources.ApplyResources(this.chk_static, "chk_static");
            this.chk_static.BackgroundImage = null;
            this.chk_static.Checked = true;
            this.chk_static.CheckState = CheckState.Checked;
            this.chk_static.Font = null;
            this.hp_help.SetHelpKeyword(this.chk_static, null);
            this.hp_help.SetHelpNavigator(this.chk_static, (HelpNavigator)resources.GetObject("chk_static.HelpNavigator"));
            this.hp_help.SetHelpString(this.chk_static, null);
            this.chk_static.Name = "chk_static";
            this.hp_help.SetShowHelp(this.chk_static, (bool)resources.GetObject("chk_static.ShowHelp"));
            this.chk_static.UseVisualStyleBackColor = true;
            this.chk_static.CheckedChanged += new EventHandler(this.chk_static_CheckedChanged);
            // 
            // ctx_ctor
            // 
            this.ctx_ctor.AccessibleDescription = null;
            this.ctx_ctor.AccessibleName = null;
            resources.ApplyResources(this.ctx_ctor, "ctx_ctor");
            this.ctx_ctor.BackgroundImage = null;
            this.ctx_ctor.Font = null;
            this.hp_help.SetHelpKeyword(this.ctx_ctor, null);
            this.hp_help.SetHelpNavigator(this.ctx_ctor, (HelpNavigator)resources.GetObject("ctx_ctor.HelpNavigator"));
            this.hp_help.SetHelpString(this.ctx_ctor, null);
            this.ctx_ctor.Items.AddRange(new ToolStripItem[] {
            this.alsKonstruktorFürTestsBenutzenToolStripMenuItem});
            this.ctx_ctor.Name = "ctx_ctor";
            this.hp_help.SetShowHelp(this.ctx_ctor, (bool)resources.GetObject("ctx_ctor.ShowHelp"));
            // 
            // alsKonstruktorFürTestsBenutzenToolStripMenuItem
            // 
            this.alsKonstruktorFürTestsBenutzenToolStripMenuItem.AccessibleDescription = null;
            this.alsKonstruktorFürTestsBenutzenToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.alsKonstruktorFürTestsBenutzenToolStripMenuItem, "alsKonstruktorFürTestsBenutzenToolStripMenuItem");
            this.alsKonstruktorFürTestsBenutzenToolStripMenuItem.BackgroundImage = null;
            this.alsKonstruktorFürTestsBenutzenToolStripMenuItem.Name = "alsKonstruktorFürTestsBenutzenToolStripMenuItem";
            this.alsKonstruktorFürTestsBenutzenToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // hp_help
            // 
            resources.ApplyResources(this.hp_help, "hp_help");
            // 
            // bw_addAssemblies
            // 
            this.bw_addAssemblies.WorkerReportsProgress = true;
            this.bw_addAssemblies.WorkerSupportsCancellation = true;
            this.bw_addAssemblies.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_addAssemblies_DoWork);
            this.bw_addAssemblies.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_addAssemblies_RunWorkerCompleted);
            this.bw_addAssemblies.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bw_addAssemblies_ProgressChanged);
            // 
            // PreparationDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.gb_all);
            this.Font = null;
            this.HelpButton = true;
            this.hp_help.SetHelpKeyword(this, null);
            this.hp_help.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            this.hp_help.SetHelpString(this, null);
            this.Icon = null;
            this.KeyPreview = true;
            this.Name = "PreparationDialog";
            this.hp_help.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.ToolTipText = null;
            this.KeyDown += new KeyEventHandler(this.PreparationDialog_KeyDown);
            this.gb_all.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ctx_ctor.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
