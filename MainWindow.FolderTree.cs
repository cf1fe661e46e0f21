/*
 * Builds the source tree shown in folderTree, either from a directory of message folders or from
 * individual files picked in openFileDialog, and handles the related buttons and options. The scan
 * runs on a background worker: mainWorker_DoWork calls FillTree, which creates a machine-name root
 * and a source-directory node, then either recurses through FillTreeNode or adds one leaf per
 * file. Nodes are created on the UI thread through folderTree.Invoke of AddFolderNode, which
 * leaves the new node in the shared folderTreeNode field for the caller to read right after the
 * call. FillTreeNode picks each folder's image from its name, from marker files and from
 * CheckFileRawLevel's sampling of message classes, and it stops between folders once the cancel
 * button sets isStopRequested. FillTreeThreadFinished then returns to the UI thread to sort,
 * select and expand the tree and to reset the progress display and the stop flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace PSTConverterWizard
{
	/// <summary>
	/// Summary description for MainWindow.
	/// </summary>
	public partial class MainWindow : System.Windows.Forms.Form
	{
        /// <summary>
        /// Function to add node in the tree
        /// </summary>
        /// <param name="parentNode">
        /// TreeNode already present in tree. Newly tree node will be added as a child node of this node.
        /// </param>
        /// <param name="strSource"> Source string to be added in the tree</param>
        public void AddFolderNode(TreeNode parentNode, string strSource, int iImage, int iSelectedImage)
        {
            // Shows the folder being added as progress text; each call shown here arrives through
            // folderTree.Invoke, so this runs on the UI thread.
            detailLabel.Text = strSource + " folder";
            // An empty tree means this is the first node, so parentNode is ignored and the node
            // becomes the root; FillTree relies on this by passing null for the machine-name node.
            // Nodes are keyed by their text, which lets callers find them later with
            // Nodes.ContainsKey and Nodes[name].
            if (folderTree.Nodes.Count == 0)
            {
                // The new node is stored in folderTreeNode rather than returned; Control.Invoke
                // runs this synchronously, so callers read the field as soon as Invoke returns.
                folderTreeNode = folderTree.Nodes.Add(strSource, strSource, iImage, iSelectedImage);
                folderTree.SelectedNode = folderTree.Nodes[0];
                folderTree.Focus();
            }
            else
            {
                if (hasUserSubfolders)
                {
                    // With hasUserSubfolders set, children of a level-1 node get image 22 in both
                    // states instead of the passed images. Level 0 is the machine root and level 1
                    // is the source-directory node, so this applies to the first folder level
                    // under the source.
                    if (parentNode.Level == 1)
                    {
                        folderTreeNode = parentNode.Nodes.Add(strSource, strSource, 22, 22);
                    }
                    else
                    {
                        folderTreeNode = parentNode.Nodes.Add(strSource, strSource, iImage, iSelectedImage);
                    }
                }
                else
                {
                    folderTreeNode = parentNode.Nodes.Add(strSource, strSource, iImage, iSelectedImage);
                }
            }
        }

        /// <summary>
        /// Samples the first two entries Directory.GetFiles returns for strFolderPath, loading each
        /// with MailMessage.Load and converting it to MapiMessage to read its message class. A flag
        /// becomes true only when both samples share the contact, appointment (plain or .GC), task
        /// or sticky-note class. For example, two IPM.Contact files set blContactsFolder, while a
        /// folder holding one contact file leaves it unchanged. Flags are never set to false, so
        /// callers must initialise them; any load or parse failure is swallowed and leaves them as
        /// they were.
        /// </summary>
        public void CheckFileRawLevel(string strFolderPath, ref bool blContactsFolder, ref bool blCalendarFolder, ref bool blNotesFolder, ref bool blTaskFolder)
        {

            try
            {
                // The "*" pattern and the default top-directory search sample only direct files of
                // any type, not only .msg or .eml; a file that fails to load ends the check
                // through the catch.
                string[] strFiles = Directory.GetFiles(strFolderPath, "*");
                if (strFiles != null && strFiles.Length > 0)
                {
                    using (MailMessage eml = MailMessage.Load(strFiles[0]))
                    {
                        MapiMessage mapiMsg = MapiMessage.FromMailMessage(eml);
                        if (mapiMsg.MessageClass != null)
                        {
                            if (mapiMsg.MessageClass == "IPM.Contact")
                            {
                                // One matching file is not enough; the second file must have the
                                // same class before the flag is raised.
                                if (strFiles.Length > 1)
                                {
                                    MailMessage secondEml = MailMessage.Load(strFiles[1]);
                                    mapiMsg = MapiMessage.FromMailMessage(secondEml);
                                    if (mapiMsg.MessageClass == "IPM.Contact")
                                    {
                                        blContactsFolder = true;
                                    }
                                }
                            }
                            else if (mapiMsg.MessageClass == "IPM.Appointment" || mapiMsg.MessageClass == "IPM.Appointment.GC")
                            {
                                if (strFiles.Length > 1)
                                {
                                    MailMessage secondEml = MailMessage.Load(strFiles[1]);
                                    mapiMsg = MapiMessage.FromMailMessage(secondEml);
                                    if (mapiMsg.MessageClass == "IPM.Appointment" || mapiMsg.MessageClass == "IPM.Appointment.GC")
                                    {
                                        blCalendarFolder = true;
                                    }
                                }
                            }
                            else if (mapiMsg.MessageClass == "IPM.Task")
                            {
                                if (strFiles.Length > 1)
                                {
                                    MailMessage secondEml = MailMessage.Load(strFiles[1]);
                                    mapiMsg = MapiMessage.FromMailMessage(secondEml);
                                    if (mapiMsg.MessageClass == "IPM.Task")
                                    {
                                        blTaskFolder = true;
                                    }
                                }
                            }
                            else if (mapiMsg.MessageClass == "IPM.StickyNote")
                            {
                                if (strFiles.Length > 1)
                                {
                                    MailMessage secondEml = MailMessage.Load(strFiles[1]);
                                    mapiMsg = MapiMessage.FromMailMessage(secondEml);
                                    if (mapiMsg.MessageClass == "IPM.StickyNote")
                                    {
                                        blNotesFolder = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Recursive function to fill the tree view with file and folder tree structure
        /// </summary>
        /// <param name="strSourcePath">Source Folder path (Any level)</param>
        /// <param name="parentNode">
        /// Parent Tree Node. Function will create new node with strSourcePath and will all it in child node of parentNode node.
        /// </param>
        private void FillTreeNode(string strSourcePath, TreeNode parentNode)
        {
            // Adds a node under parentNode for each immediate subdirectory of strSourcePath that
            // has a .msg or .eml file anywhere beneath it, then recurses into it with that node as
            // the new parent. A failing GetDirectories ends this level silently through the outer
            // catch. A failure on one child is caught inside the loop, so the remaining siblings
            // are still processed.
            try
            {
                string strChildPath = string.Empty;
                string[] strChildDirectory = Directory.GetDirectories(strSourcePath, "*", SearchOption.TopDirectoryOnly);
                for (int iChild = 0; iChild < strChildDirectory.Length; iChild++)
                {
                    try
                    {
                        // Cancellation is checked once per subdirectory. The break ends only this
                        // level, but each enclosing recursion level reads the same flag at its
                        // next child and stops too; FillTreeThreadFinished resets the flag
                        // afterwards.
                        if (isStopRequested == true)
                        {
                            break;
                        }
                        strChildPath = strChildDirectory[iChild];
                        string strFolderName = string.Empty;
                        // The folder name is the text after the last slash or backslash; it
                        // becomes the node text and key and drives the name-based image choice
                        // below.
                        int iPos = strChildPath.LastIndexOfAny(new[] { '\\', '/' });
                        if (iPos != -1)
                        {
                            strFolderName = strChildPath.Substring(iPos + 1);
                        }

                        // AllDirectories lets a folder qualify when any descendant holds a message
                        // file, so an intermediate folder whose subfolders hold messages still
                        // gets a node. Folders with no message files anywhere below are neither
                        // shown nor descended into.
                        string[] arr_FileNames = Directory.GetFiles(strChildPath, "*", SearchOption.AllDirectories);
                        if (arr_FileNames.Length > 0)
                        {
                            bool blHasMessageFile = false;
                            for (int i = 0; i < arr_FileNames.Length; i++)
                            {
                                string strFilePath = arr_FileNames[i];
                                // The extension test is case-insensitive, so Mail.MSG counts, and
                                // the loop stops at the first match.
                                if (strFilePath.ToLower().EndsWith(".msg") || strFilePath.ToLower().EndsWith(".eml"))
                                {
                                    blHasMessageFile = true;
                                    break;
                                }
                            }

                            if (blHasMessageFile)
                            {

                                // Paths of optional marker files inside the child folder; a marker
                                // counts below only if it exists and is larger than 200 bytes.
                                string strContactItemsFile = strSourcePath + @"\" + strFolderName + @"\" + @"contactitems.eml";
                                string strAppointmentItemsFile = strSourcePath + @"\" + strFolderName + @"\" + @"appointmentitems.eml";
                                string strTaskItemsFile = strSourcePath + @"\" + strFolderName + @"\" + @"taskitems.eml";
                                string strStickyNoteItemsFile = strSourcePath + @"\" + strFolderName + @"\" + @"stickynoteitems.eml";

                                bool blContactsFolder = false;
                                bool blCalendarFolder = false;
                                bool blNotesFolder = false;
                                bool blTaskFolder = false;
                                // The sampled flags are ORed into the name and marker tests below;
                                // a false flag leaves those tests to decide.
                                CheckFileRawLevel(strChildPath, ref blContactsFolder, ref blCalendarFolder, ref blNotesFolder, ref blTaskFolder);

                                // Image 6 is kept when no test below matches. The tests run in a
                                // fixed order and the first match wins, so a contact match beats
                                // every later test, and a folder called Sent Drafts gets 4 because
                                // drafts is checked before sent.
                                int iImage = 6;
                                // Contact match: a lower-cased, trimmed name containing contact, a
                                // contactitems.eml marker over 200 bytes, or two sampled contact
                                // messages.
                                if ((strFolderName.ToLower().Trim().Contains("contacts") || strFolderName.ToLower().Trim().Contains("contact") || strFolderName.ToLower().Trim().Contains("contacts ")
                                    || strFolderName.ToLower().Trim().Contains("contacts") || strFolderName.ToLower().Trim().Contains("contacts") || strFolderName.ToLower().Trim().Contains("contactitems")) || (File.Exists(strContactItemsFile) && new FileInfo(strContactItemsFile).Length > 200) || blContactsFolder)
                                {
                                    iImage = 3;
                                }
                                else


                                    if ((strFolderName.ToLower().Trim().Contains("calendar") || strFolderName.ToLower().Trim().Contains("calendar ")
                                        ||
                                        strFolderName.ToLower().EndsWith("calendar")
                                        ||
                                        strFolderName.ToLower().EndsWith("calendar ")
                                        || File.Exists(strAppointmentItemsFile) && new FileInfo(strAppointmentItemsFile).Length > 200) || blCalendarFolder)
                                {
                                    // Calendar names, an appointmentitems.eml marker over 200
                                    // bytes or two sampled appointment messages select image 2.
                                    iImage = 2;
                                }

                                else if (strFolderName.ToLower().Trim().Contains("drafts"))
                                {
                                    iImage = 4;
                                }

                                else if (strFolderName.ToLower().Trim().Contains("sent"))
                                {
                                    // Any name containing sent selects 5; for example, Sent Items
                                    // becomes "sent items" after lower-casing and trimming and
                                    // matches here.
                                    iImage = 5;
                                }

                                else if (strFolderName.ToLower().Trim().Contains("inbox"))
                                {
                                    iImage = 8;
                                }

                                else if (strFolderName.ToLower().Trim().Contains("outbox") || strFolderName.ToLower().Trim().Contains("sending")
                                    || strFolderName.ToLower().Trim().Contains("tasks") || strFolderName.ToLower().Trim().Contains("task")
                                    || strFolderName.ToLower().Trim().Contains("to-do") || strFolderName.ToLower().Trim().Contains("todo")
                                    || strFolderName.ToLower().Trim().Contains("to do") || strFolderName.ToLower().Trim().Contains("task-")
                                    || strFolderName.ToLower().Trim().Contains("tasks-") || strFolderName.ToLower().Trim().Contains("taskitems") || parentNode.Parent != null && parentNode.Parent.Name == strSourceDirectory)
                                {
                                    // This branch is also taken, whatever the name, for a folder
                                    // whose parent node sits directly under the source-directory
                                    // node, because && binds before the surrounding || operators;
                                    // such folders never reach the notes or journals tests. Names
                                    // containing task also land here, before the taskitems marker
                                    // test further down.
                                    string strFolderPath = strSourcePath + @"\" + "inbox";

                                    // When strSourcePath has no inbox subfolder, a Contacts node
                                    // with image 8 is added under parentNode; the ContainsKey
                                    // check keeps repeat visits from adding it twice. The folder
                                    // itself then gets image 17.
                                    if (!Directory.Exists(strFolderPath))
                                    {
                                        if (!parentNode.Nodes.ContainsKey("Contacts"))
                                        {
                                            iImage = 8;
                                            folderTree.Invoke(new Add(AddFolderNode), new object[] { parentNode, "Contacts", iImage, iImage });
                                        }
                                    }
                                    iImage = 17;
                                }
                                else if ((strFolderName.ToLower().Trim().Contains("notes") || File.Exists(strStickyNoteItemsFile) && new FileInfo(strStickyNoteItemsFile).Length > 200) || blNotesFolder)
                                {
                                    // Notes names, a stickynoteitems.eml marker over 200 bytes or
                                    // two sampled sticky notes select 13.
                                    iImage = 13;
                                }
                                else if ((strFolderName.ToLower().Trim().Contains("journals") || File.Exists(strTaskItemsFile) && new FileInfo(strTaskItemsFile).Length > 200) || blTaskFolder)
                                {
                                    // Journals names, a taskitems.eml marker over 200 bytes or two
                                    // sampled task messages select 18.
                                    iImage = 18;
                                }

                                // A trailing, case-sensitive _Orig is removed so the folder merges
                                // with its same-named sibling; for example, Inbox_Orig becomes
                                // Inbox. Replace strips every occurrence of _Orig, not only the
                                // suffix, and a name that is exactly _Orig (length 5) is kept.
                                if (strFolderName.Length > 5)
                                {
                                    string strLastFive = strFolderName.Substring(strFolderName.Length - 5, 5);
                                    if (strLastFive == "_Orig") strFolderName = strFolderName.Replace("_Orig", "");
                                }

                                TreeNode childNode = null;
                                // Nodes are keyed by folder name, so a folder whose name is
                                // already present, for example after _Orig stripping, reuses the
                                // existing node. The recursive call then merges its contents into
                                // that node, which keeps the Tag of the folder that created it.
                                if (!parentNode.Nodes.ContainsKey(strFolderName))
                                {
                                    folderTree.Invoke(new Add(AddFolderNode), new object[] { parentNode, strFolderName, iImage, iImage });
                                    // folderTreeNode now holds the node just added, because Invoke
                                    // returns only after AddFolderNode ran; a Contacts node added
                                    // above was replaced in the field by this call. The Tag keeps
                                    // the folder's full path.
                                    childNode = folderTreeNode;
                                    folderTreeNode.Tag = strChildPath;

                                    // For a top-level folder that is the only subdirectory of the
                                    // source, a Contacts node with image 8 is added under that
                                    // folder when it has no inbox subfolder.
                                    if (folderTreeNode.Parent != null && folderTreeNode.Parent.Name == strSourceDirectory && strChildDirectory.Length == 1)
                                    {
                                        string strFolderPath = strChildPath + @"\" + "inbox";

                                        if (!Directory.Exists(strFolderPath))
                                        {
                                            if (!parentNode.Nodes.ContainsKey("Contacts"))
                                            {
                                                iImage = 8;
                                                folderTree.Invoke(new Add(AddFolderNode), new object[] { childNode, "Contacts", iImage, iImage });
                                            }
                                        }
                                        iImage = 17;
                                    }

                                }
                                else
                                {
                                    // The name already exists, so the existing node is reused and
                                    // the recursion below adds this folder's children to it.
                                    childNode = parentNode.Nodes[strFolderName];
                                }

                                FillTreeNode(strChildPath, childNode);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function will fill tree with MSG file
        /// </summary>
        public void FillTree()
        {
            try
            {
                // singleFilesSelected, set by filesButton_Click, chooses between scanning
                // strSourceDirectory recursively and listing the files picked in openFileDialog.
                if (!singleFilesSelected)
                {
                    // The tree must be empty here, because this call passes null as parent and
                    // only an empty tree turns the node into the root. The source-directory node
                    // is keyed by its full path, which is what FillTreeNode compares against
                    // strSourceDirectory.
                    folderTree.Invoke(new Add(AddFolderNode), new object[] { null, Environment.MachineName, 21, 21 });
                    TreeNode tn = folderTreeNode;
                    folderTree.Invoke(new Add(AddFolderNode), new object[] { tn, strSourceDirectory, 0, 0 });
                    tn = folderTreeNode;
                    FillTreeNode(strSourceDirectory, tn);

                    // Called on the worker thread; FillTreeThreadFinished marshals itself to the
                    // UI thread.
                    FillTreeThreadFinished();
                }
                else
                {
                    string strFilePath = string.Empty;
                    string[] arrFilePath = openFileDialog.FileNames;
                    if (arrFilePath.Length > 0)
                    {
                        int index = arrFilePath[0].LastIndexOfAny(new[] { '\\', '/' });
                        if (index != -1)
                        {
                            // In file mode strSourceDirectory is overwritten with the folder of
                            // the first selected file, so C:\Mail\a.msg gives C:\Mail. If that
                            // path has no separator, no nodes are added, but the method still
                            // finishes.
                            strSourceDirectory = arrFilePath[0].Substring(0, (index));
                            folderTree.Invoke(new Add(AddFolderNode), new object[] { null, Environment.MachineName, 21, 21 });
                            TreeNode tn = folderTreeNode;
                            folderTree.Invoke(new Add(AddFolderNode), new object[] { tn, strSourceDirectory, 0, 0 });
                            tn = folderTreeNode;
                            // Each file becomes a leaf under the directory node with image 19,
                            // selected image 20 and its full path in Tag. There is no ContainsKey
                            // check here, so two files whose names match after _Orig stripping
                            // give two nodes with the same key.
                            for (int i = 0; i < arrFilePath.Length; i++)
                            {
                                strFilePath = arrFilePath[i];
                                string strFileName = string.Empty;
                                int iPos = strFilePath.LastIndexOfAny(new[] { '\\', '/' });
                                if (iPos != -1)
                                {
                                    strFileName = strFilePath.Substring(iPos + 1);
                                }
                                if (strFileName.Length > 5)
                                {
                                    string strLastFive = strFileName.Substring(strFileName.Length - 5, 5);
                                    // Same rule as for folders: a case-sensitive _Orig suffix on a
                                    // name longer than five characters removes every _Orig
                                    // occurrence.
                                    if (strLastFive == "_Orig") strFileName = strFileName.Replace("_Orig", "");
                                }
                                folderTree.Invoke(new Add(AddFolderNode), new object[] { tn, strFileName, 19, 20 });
                                folderTreeNode.Tag = strFilePath;
                            }
                        }
                        openFileDialog.FileName = arrFilePath[0];
                        // selectedSourcePath is set to the first file here, but
                        // FillTreeThreadFinished replaces it with the root node's FullPath
                        // whenever the tree has nodes.
                        selectedSourcePath = openFileDialog.FileName;
                        FillTreeThreadFinished();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Recursive Function to add folder and sub folders to tree.
        /// </summary>
        /// <param name="ParentFolder">Folder name to be added as a node</param>
        /// <param name="nodes">TreeNodes where folder name will be added</param>
        /// <param name="value">Folder name</param>
        /// <param name="folderInfo">FolderInfo instance of folder being added</param>
        public void AddNode(string ParentFolder, TreeNodeCollection nodes, String value, FolderInfo folderInfo)
        {
            // Adds a node with key ParentFolder and text value to nodes, chooses its ImageIndex
            // from the name and folderInfo.ContainerClass, and records the name with folderInfo's
            // full path in folderInfos. An empty value adds nothing. If a later step throws, the
            // catch keeps the added node but skips the record.
            try
            {
                if (value.Length > 0)
                {
                    nodes.Add(ParentFolder, value);

                    // nodes[nodes.Count - 1] assumes the added node is last in the collection. The
                    // first match wins, and only ImageIndex is set, so the selected image stays at
                    // the tree's default. Contacts match on the name or on a container class
                    // beginning with IPF.Contact.
                    if (value.ToLower().Trim().Contains("contacts") || folderInfo.ContainerClass.IndexOf("IPF.Contact", 0) == 0)
                    {
                        nodes[nodes.Count - 1].ImageIndex = 3;
                    }
                    else if (value.ToLower().Trim().Contains("drafts"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 4;
                    }
                    else if (value.ToLower().Trim().Contains("sent"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 5;
                    }
                    else if (value.ToLower().Trim().Contains("inbox"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 8;
                    }
                    else if (value.ToLower().Trim().Contains("calendar") || folderInfo.ContainerClass == "IPF.Appointment")
                    {
                        // A folder named Calendar, or any folder whose class is exactly
                        // IPF.Appointment, gets 2; a longer class that only starts with
                        // IPF.Appointment does not match this test.
                        nodes[nodes.Count - 1].ImageIndex = 2;
                    }
                    else if (value.ToLower().Trim().Contains("tasks"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 14;
                    }
                    else if (value.ToLower().Trim().Contains("notes"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 17;
                    }
                    else if (value.ToLower().Trim().Contains("journal"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 18;
                    }
                    else if (value.ToLower().Trim().Contains("outbox"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 9;
                    }
                    else if (value.ToLower().Trim().Contains("junk mail"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 13;
                    }
                    else if (value.ToLower().Trim().Contains("folder_name_placeholder"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 6;
                    }

                    // The record pairs the folder's display name with folderInfo's full path;
                    // filesButton_Click clears this list before each file selection.
                    FolderInfoClass objFolder = new FolderInfoClass();
                    objFolder.FolderName = value;
                    objFolder.Parent = folderInfo.RetrieveFullPath();

                    folderInfos.Add(objFolder);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Finishes a scan on the UI thread; when called from the worker it re-enters itself
        /// through this.Invoke, which waits until the UI-thread run is done. It hides the progress
        /// display, resets the stop flag, sorts the tree, and selects and expands the root.
        /// </summary>
        private void FillTreeThreadFinished()
        {
            try
            {
                if (!folderTree.InvokeRequired)
                {
                    m_txtIndeterminate.Visible = false;
                    isStopRequested = false;
                    m_prgNode.Visible = false;
                    // Sort orders siblings alphabetically at every level, so the displayed order
                    // no longer follows the scan order.
                    folderTree.Sort();
                    if (folderTree.Nodes.Count > 0)
                    {
                        // The root is the machine-name node, so its FullPath is just the machine
                        // name; this replaces any path FillTree stored earlier.
                        selectedSourcePath = folderTree.Nodes[0].FullPath;

                        folderTree.SelectedNode = folderTree.Nodes[0];
                        folderTree.Focus();
                        if (hasUserSubfolders)
                        {
                            try
                            {
                                // Expands the root and its first child, the source-directory node.
                                // If the root has no child, FirstNode is null and the inner catch
                                // absorbs the exception.
                                folderTree.SelectedNode.Expand();
                                TreeNode firstChild = folderTree.SelectedNode.FirstNode;
                                firstChild.Expand();
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            folderTree.ExpandAll();
                        }
                    }
                    else
                    {
                        // With no nodes at all, the source directory itself becomes the selected
                        // path.
                        selectedSourcePath = strSourceDirectory;
                        folderTree.ExpandAll();
                        folderTree.Focus();
                    }
                }
                else
                {
                    ThreadSafeDelegate d = delegate { FillTreeThreadFinished(); };
                    this.Invoke(d);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs on the BackgroundWorker thread, which is why FillTree and its callees create nodes
        /// through Invoke instead of touching folderTree directly.
        /// </summary>
        private void mainWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                FillTree();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Any dialog result other than Cancel switches to single-file mode; the picked names stay
        /// in openFileDialog for FillTree to read, and the text box shows the folder of the first
        /// file. folderInfos is cleared before the dialog opens, so cancelling still empties it.
        /// </summary>
        private void filesButton_Click(object sender, EventArgs e)
        {
            try
            {
                folderInfos.Clear();
                DialogResult result = openFileDialog.ShowDialog();
                if (result != DialogResult.Cancel)
                {
                    singleFilesSelected = true;
                    string[] files = openFileDialog.FileNames;
                    if (files.Length > 0)
                    {
                        int iPos = files[0].LastIndexOfAny(new[] { '\\', '/' });
                        if (iPos != -1)
                        {
                            string strFolderPath = files[0].Substring(0, iPos);
                            sourcePathTextBox.Text = strFolderPath;
                        }
                    }
                }
            }
            catch
            {
                m_prgNode.Visible = false;
            }
        }
        /// <summary>
        /// Answering Yes sets isStopRequested, which FillTreeNode reads before each subdirectory.
        /// Answering No clears it, so a No after an earlier Yes withdraws the request if the scan
        /// has not read the flag yet.
        /// </summary>
        private void cancelScanButton_Click(object sender, System.EventArgs e)
        {
            string message = "Are you sure you want to cancel this operation?";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result;

            // Displays the MessageBox.
            result = MessageBox.Show(message, messageBoxCaption, buttons, MessageBoxIcon.Question);
            if (result == DialogResult.Yes) isStopRequested = true; else isStopRequested = false;
        }
        /// <summary>
        /// Stores the chosen hierarchy index in selectedIndex; it is -1 when nothing is selected.
        /// </summary>
        private void cmbHierarchy_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedIndex = hierarchyComboBox.SelectedIndex;
        }
        /// <summary>
        /// The hierarchy combo box can be used only while the folder hierarchy option is checked.
        /// </summary>
        private void chkHierarchy_CheckedChanged(object sender, EventArgs e)
        {
            if (folderHierarchyCheckBox.Checked)
                hierarchyComboBox.Enabled = true;
            else
                hierarchyComboBox.Enabled = false;
        }
        private void lblProgress_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Passes a fixed web address to Process.Start; unlike most handlers here it has no
        /// try/catch, so a launch failure is not absorbed in this method.
        /// </summary>
        private void linkLabel_AmazonWorkDocs_LinkClicked(object sender, EventArgs e)
        {
            Process.Start("https://www.docs-partner.example/work-docs/?utm_source=PSTConversion");
        }
    }
}
