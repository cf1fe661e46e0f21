using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow
    {
        // The chosen interface language, 1 to 8 in the order of languageComboBox; 0 keeps the
        // texts as they are.
        int selectedLanguage;
        ComboBox languageComboBox;
        Label languageLabel;

        /// <summary>
        /// Shows the chosen language's texts on the labels that LanguageChange names.
        /// </summary>
        private void LanguageComboBoxChanged(object sender, System.EventArgs e)
        {
            selectedLanguage = languageComboBox.SelectedIndex + 1;
            string pstPathLabel = hintLabel.Text, pstPathPlaceholder = dateLabel.Text, pstBrowseLabel = browseButton.Text;
            string savePathLabel = serverLabel.Text, savePathPlaceholder = string.Empty, convertText = loginButton.Text, systemMsg = languageLabel.Text;
            LanguageChange(ref pstPathLabel, ref pstPathPlaceholder, ref pstBrowseLabel, ref savePathLabel, ref savePathPlaceholder, ref convertText, ref systemMsg);
            hintLabel.Text = pstPathLabel;
            dateLabel.Text = pstPathPlaceholder;
            browseButton.Text = pstBrowseLabel;
            serverLabel.Text = savePathLabel;
            if (currentStage == 4) loginButton.Text = convertText;
            languageLabel.Text = systemMsg;
        }
    }
}
