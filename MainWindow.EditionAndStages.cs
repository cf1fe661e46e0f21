/*
 * Works out at start-up which edition the wizard runs as, and shows the right controls for each
 * wizard step. DetectInstallation unmasks a registry subkey name with GetBytes and reads an
 * install path and two more values from that key. It may then run an external program whose exit
 * code can reset the result. It leaves three shared flags, hasSourceFolder, isPaused and
 * isMultiUserMode, which pick the window title and decide which buttons stay visible, and it
 * deletes a file under the install path once that file reaches 10 MB. ShowStage switches the
 * visible controls and tabs for wizard steps 1 to 4, re-invoking itself on the UI thread when
 * called from another thread.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MailAuth;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Always returns true. The outcome is carried in the three flags plus strInstallationPath,
        /// messageBoxCaption and notesDatabasePath, and any exception in the registry part is
        /// swallowed, leaving the flags as they stood at that point.
        /// </summary>
        private bool DetectInstallation()
        {
            // All three flags start true, and only a non-empty value under name 4106 clears them,
            // so a missing key, a missing value or a failed read keeps this state and its title.
            hasSourceFolder = true;
            isPaused = true;
            isMultiUserMode = true;

            String strER = "";
            String strLN = "";
            // The subkey name is stored masked: GetBytes XORs each UTF-8 byte with 10, and the
            // result is kept in lastNotesPath for the lookup below.
            String crypted = ResourceStrings.GetString(4049);
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(crypted);
            byte[] byKeyBytes = GetBytes(buffer, 10);
            lastNotesPath = System.Text.Encoding.UTF8.GetString(byKeyBytes);
            try
            {
                Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.ClassesRoot;
                // OpenSubKey returns null when the key is absent, which skips every read and
                // leaves the defaults.
                Microsoft.Win32.RegistryKey informationKey = rootKey.OpenSubKey(lastNotesPath);
                if (informationKey != null)
                {
                    object keyValue;
                    // Each of the three reads has its own empty catch, so one failing value does
                    // not stop the others, and an unreadable value leaves its field unchanged.
                    try
                    {
                        keyValue = informationKey.GetValue(ResourceStrings.GetString(4072));
                        if (keyValue != null && keyValue.ToString() != "")
                        {
                            strInstallationPath = keyValue.ToString();
                        }
                    }
                    catch { }

                    try
                    {
                        keyValue = informationKey.GetValue(ResourceStrings.GetString(4089));
                        if (keyValue != null && keyValue.ToString() != "")
                        {
                            strER = keyValue.ToString();
                        }
                    }
                    catch { }

                    try
                    {
                        keyValue = informationKey.GetValue(ResourceStrings.GetString(4106));
                        if (keyValue != null && keyValue.ToString() != "")
                        {
                            strLN = keyValue.ToString();
                        }
                    }
                    catch { }

                    // This reads the same value that went into strLN, but outside the inner try,
                    // so a failure here drops to the outer catch with the flags still true.
                    keyValue = informationKey.GetValue(ResourceStrings.GetString(4106));
                    if (keyValue != null && keyValue.ToString() != "")
                    {
                        // A non-empty value clears all three flags first. The value under 4133
                        // then sets isPaused and isMultiUserMode again, and a value matching none
                        // of the three strings leaves both false.
                        hasSourceFolder = false;
                        isPaused = false;
                        isMultiUserMode = false;

                        keyValue = informationKey.GetValue(ResourceStrings.GetString(4133));
                        if (keyValue != null && keyValue.ToString() != "")
                        {

                            string strTemp = string.Empty;
                            strTemp = keyValue.ToString();
                            // Example: a value equal to string 4148 gives isPaused and
                            // isMultiUserMode true with hasSourceFolder false, which later selects
                            // title 4909.
                            if (strTemp == ResourceStrings.GetString(4142)) isPaused = false;
                            else if (strTemp == ResourceStrings.GetString(4145)) isPaused = true;
                            else if (strTemp == ResourceStrings.GetString(4148))
                            {
                                isPaused = true;
                                isMultiUserMode = true;
                            }

                            // The external program runs only when launchInstaller is set;
                            // otherwise the flags taken from the registry stand.
                            if (launchInstaller)
                            {
                                try
                                {
                                    // The program path is the install path with two resource
                                    // strings appended. Its arguments join strER and strLN with
                                    // separator 4190, between a leading and a trailing resource
                                    // string, and isDebugMode chooses the leading one.
                                    string strPath = strInstallationPath + ResourceStrings.GetString(4151) + ResourceStrings.GetString(4154);
                                    System.Diagnostics.Process pProcess = new System.Diagnostics.Process();
                                    pProcess.StartInfo.FileName = strPath;
                                    if (isDebugMode)
                                        pProcess.StartInfo.Arguments = ResourceStrings.GetString(4187) + ResourceStrings.GetString(4190) + strER + ResourceStrings.GetString(4190) + strLN + ResourceStrings.GetString(4190) + ResourceStrings.GetString(4193);
                                    else
                                        pProcess.StartInfo.Arguments = ResourceStrings.GetString(4196) + ResourceStrings.GetString(4190) + strER + ResourceStrings.GetString(4190) + strLN + ResourceStrings.GetString(4190) + ResourceStrings.GetString(4193);
                                    bool blStart = pProcess.Start();
                                    // WaitForExit blocks the calling thread until the program
                                    // ends, so the form does not respond in the meantime.
                                    pProcess.WaitForExit();
                                    int exitCode = pProcess.ExitCode;

                                    if (isDebugMode)
                                    {
                                        // In debug mode exit codes 0 and 6 both keep the cleared
                                        // flags and show message 4609. Any other code restores all
                                        // three flags, but only codes 1 to 4 show a message, so
                                        // for example code 5 resets silently.
                                        if (exitCode != 0 && exitCode != 6)
                                        {
                                            hasSourceFolder = true;
                                            isPaused = true;
                                            isMultiUserMode = true;

                                            if (exitCode == 1)
                                            {
                                                DialogResult dr = System.Windows.Forms.MessageBox.Show(this, ResourceStrings.GetString(4199), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            else if (exitCode == 2)
                                            {
                                                DialogResult dr = System.Windows.Forms.MessageBox.Show(this, ResourceStrings.GetString(4284), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            else if (exitCode == 3)
                                            {
                                                DialogResult dr = System.Windows.Forms.MessageBox.Show(this, ResourceStrings.GetString(4385), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            else if (exitCode == 4)
                                            {
                                                DialogResult dr = System.Windows.Forms.MessageBox.Show(this, ResourceStrings.GetString(4486), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                        }
                                        else
                                        {
                                            DialogResult dr = System.Windows.Forms.MessageBox.Show(this, ResourceStrings.GetString(4609), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                    }
                                    else
                                    {
                                        // Outside debug mode only exit code 0 keeps the cleared
                                        // flags, and no message is shown either way.
                                        if (exitCode != 0)
                                        {
                                            hasSourceFolder = true;
                                            isPaused = true;
                                            isMultiUserMode = true;
                                        }
                                    }
                                }
                                catch
                                {
                                    // A failure to start or run the program, such as a missing
                                    // file, restores all three flags and shows message 4672.
                                    hasSourceFolder = true;
                                    isPaused = true;
                                    isMultiUserMode = true;
                                    DialogResult dr = System.Windows.Forms.MessageBox.Show(this, ResourceStrings.GetString(4672), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Both branches use caption 4755, and only the title differs. With hasSourceFolder
            // false, isPaused and isMultiUserMode both true give 4909, isPaused alone gives 5026,
            // and neither gives 5131.
            if (hasSourceFolder)
            {
                messageBoxCaption = ResourceStrings.GetString(4755);
                notesDatabasePath = ResourceStrings.GetString(4816);
            }
            else
            {
                messageBoxCaption = ResourceStrings.GetString(4755);
                if (isPaused && isMultiUserMode)
                    notesDatabasePath = ResourceStrings.GetString(4909);
                else
                    if (isPaused)
                    notesDatabasePath = ResourceStrings.GetString(5026);
                else
                    notesDatabasePath = ResourceStrings.GetString(5131);

                // These two buttons are hidden only when hasSourceFolder is false; with it true,
                // their visibility is left untouched.
                repairButton.Visible = false;
                clearSelectionButton.Visible = false;
            }

            try
            {
                // FileInfo.Length throws when the file is missing, and the empty catch absorbs
                // that. The limit 10485760 is 10 × 1024 × 1024 bytes, so a file of 10485759 bytes
                // is kept and one of 10485760 is deleted.
                string strInstPathTemp = strInstallationPath + ResourceStrings.GetString(5250);
                long lnInstLength = new FileInfo(strInstPathTemp).Length;
                if (lnInstLength >= 10485760) // 10 MB
                    File.Delete(strInstPathTemp);
            }
            catch
            {
            }

            // The title is always set, even after a swallowed exception, from whichever string was
            // chosen above.
            this.Text = notesDatabasePath;
            return true;
        }
        /// <summary>
        /// Returns a new array of the same length with each byte XORed with iValue, leaving the
        /// input unchanged. For example, 0x41 ^ 10 gives 0x4B, and applying the method twice with
        /// the same value restores the input. An empty array gives an empty array, and an iValue
        /// above 255 can make Convert.ToByte throw.
        /// </summary>
        public byte[] GetBytes(byte[] szData, int iValue)
        {
            byte[] byData = new byte[szData.Length];
            for (int i = 0; i < szData.Length; ++i)
            {
                byData[i] = Convert.ToByte((szData[i] ^ iValue));
            }
            return byData;
        }
        /// <summary>
        /// Sets up the controls and tabs for wizard step intAppPage, and values other than 1 to 4
        /// change nothing. Each case sets only some controls, so the ones it leaves alone keep
        /// their state from the previous step; step 4, for instance, keeps the buttons and panels
        /// that step 3 showed.
        /// </summary>
        private void ShowStage(int intAppPage)
        {
            try
            {
                if (!mainTabs.InvokeRequired)
                {
                    switch (intAppPage)
                    {
                        case 1:
                            mainTabs.TabPages[0].Text = ResourceStrings.GetString(5279);
                            // Steps 1 to 3 remove the filters and mapping tabs. Step 4 puts only
                            // the filters tab back, at index 1, so the mapping tab stays removed.
                            mainTabs.TabPages.Remove(filtersTabPage);
                            mainTabs.TabPages.Remove(mappingTabPage);
                            instructionsBox.Visible = true;
                            cancelScanButton.Visible = false;
                            sourcePathLabel.Visible = false;
                            sourcePathTextBox.Visible = false;
                            browseButton.Visible = false;
                            filesButton.Visible = false;
                            sourcePathHintLabel.Visible = false;
                            progressPanel.Visible = false;
                            folderTree.Visible = false;
                            formatPanel.Visible = false;
                            filterGroupBox.Visible = false;
                            backButton.Visible = false;
                            break;
                        case 2:
                            mainTabs.TabPages[0].Text = ResourceStrings.GetString(5294);
                            cancelScanButton.Visible = true;
                            progressPanel.Visible = true;
                            sourcePathTextBox.Visible = true;
                            browseButton.Visible = true;
                            filesButton.Visible = true;
                            sourcePathHintLabel.Visible = true;
                            sourcePathLabel.Visible = true;
                            instructionsBox.Visible = false;
                            folderTree.Visible = false;
                            formatPanel.Visible = false;
                            filterGroupBox.Visible = false;
                            backButton.Visible = false;
                            mainTabs.TabPages.Remove(filtersTabPage);
                            mainTabs.TabPages.Remove(mappingTabPage);
                            break;
                        case 3:
                            mainTabs.TabPages[0].Text = ResourceStrings.GetString(5323);
                            folderTree.Visible = true;
                            cancelScanButton.Visible = true;
                            progressPanel.Visible = true;
                            sourcePathTextBox.Visible = false;
                            browseButton.Visible = false;
                            filesButton.Visible = false;
                            sourcePathHintLabel.Visible = false;
                            instructionsBox.Visible = false;
                            sourcePathLabel.Visible = false;
                            formatPanel.Visible = false;
                            backButton.Visible = true;
                            nextButton.Text = ResourceStrings.GetString(5352);
                            mainTabs.TabPages.Remove(filtersTabPage);
                            mainTabs.TabPages.Remove(mappingTabPage);
                            break;
                        case 4:
                            mainTabs.TabPages[0].Text = ResourceStrings.GetString(5367);
                            formatPanel.Visible = true;
                            folderTree.Visible = false;
                            nextButton.Text = ResourceStrings.GetString(5396);
                            // Button text 5510 applies only when installMode equals one of three
                            // resource strings and allMailboxesCheckBox is checked; otherwise the text
                            // stays 5396.
                            if (installMode == ResourceStrings.GetString(5413) || installMode == ResourceStrings.GetString(5434) || installMode == ResourceStrings.GetString(5465))
                            {
                                if (allMailboxesCheckBox.Checked)
                                {
                                    nextButton.Text = ResourceStrings.GetString(5510);
                                }
                            }

                            mainTabs.TabPages.Insert(1, filtersTabPage);

                            UpdatePrivilegeToAdmin();
                            break;
                    }
                }
                else
                {
                    // When called off the UI thread, the method re-enters itself through Invoke,
                    // which waits for the UI thread to finish the call. Exceptions from either
                    // path are swallowed by the catch below.
                    ShowScreenHandler d = new ShowScreenHandler(ShowStage);
                    object[] objParams = new object[] { intAppPage };
                    this.Invoke(d, objParams);
                }
            }
            catch
            {
            }
        }
    }
}
