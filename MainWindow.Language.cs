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
            string pstPathLabel = sourcePathLabel.Text, pstPathPlaceholder = sourcePathHintLabel.Text, pstBrowseLabel = browseButton.Text;
            string savePathLabel = destinationLabel.Text, savePathPlaceholder = string.Empty, convertText = nextButton.Text, systemMsg = languageLabel.Text;
            LanguageChange(ref pstPathLabel, ref pstPathPlaceholder, ref pstBrowseLabel, ref savePathLabel, ref savePathPlaceholder, ref convertText, ref systemMsg);
            sourcePathLabel.Text = pstPathLabel;
            sourcePathHintLabel.Text = pstPathPlaceholder;
            browseButton.Text = pstBrowseLabel;
            destinationLabel.Text = savePathLabel;
            if (currentStage == 4) nextButton.Text = convertText;
            languageLabel.Text = systemMsg;
        }
    }
}
