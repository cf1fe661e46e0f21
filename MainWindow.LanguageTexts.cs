/*
 * Fills the seven caller-supplied text slots with fixed wording for the language numbered by
 * selectedLanguage, with one if-branch for each value from 1 to 8. Any other value, 0 included,
 * matches no branch, so every argument comes back exactly as it was passed in. That lets the
 * caller preload the current control texts and write them all back afterwards.
 */
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {

        /// <summary>
        /// All seven parameters are ref so that a branch overwrites only the slots it assigns; a
        /// slot it skips keeps the caller's value instead of being cleared.
        /// </summary>
        private void LanguageChange(ref string pstPathLabel, ref string pstPathPlaceholder, ref string pstBrowseLabel, ref string savePathLabel, ref string savePathPlaceholder, ref string convertText,
    ref string systemMsg)
        {
            // English wording; this branch and branch 3 are the only ones that also assign
            // savePathPlaceholder.
            if (selectedLanguage == 1)
            {
                pstPathLabel = "Path to .pst file";
                pstPathPlaceholder = "Select the path to the file you want to convert";
                savePathLabel = "Saving path";
                pstBrowseLabel = "Browse";
                savePathPlaceholder = "Insert saving path";
                convertText = "Convert";
                systemMsg = "Selected system";
            }
            else if (selectedLanguage == 2)
            {
                // Like branches 4, 5, 6, 7 and 8, this branch leaves savePathPlaceholder
                // unassigned, so it stays at whatever the caller passed in.
                pstPathLabel = "Path do ficheiro";
                pstPathPlaceholder = "Escolha o caminho do ficheiro que deseja converter";
                pstBrowseLabel = "Pesquisar";
                savePathLabel = "Caminho a guardar";
                convertText = "Converter";
                systemMsg = "Sistema selecionado";
            }
            else if (selectedLanguage == 3)
            {
                // Spanish wording, which sets savePathPlaceholder as branch 1 does.
                pstPathLabel = "Ruta del archivo";
                pstPathPlaceholder = "Elige la ruta del archivo que quieres convertir";
                savePathLabel = "La ruta para guardar";
                pstBrowseLabel = "Buscar";
                savePathPlaceholder = "Inserta ruta para guardar";
                convertText = "Convertir";
                systemMsg = "Sistema seleccionado";
            }
            else if (selectedLanguage == 4)
            {
                pstPathLabel = "Chemin vers le fichier";
                pstPathPlaceholder = "Choisissez le chemin du fichier que vous souhaitez convertir";
                savePathLabel = "Chemin de sauvegarde";
                pstBrowseLabel = "Chercher";
                convertText = "Convertir";
                systemMsg = "Système sélectionné";
            }
            else if (selectedLanguage == 5)
            {
                pstPathLabel = "Pfad zur Datei";
                pstPathPlaceholder = "Wählen Sie den Pfad der zu konvertierenden Datei aus";
                savePathLabel = "Pfad zum Speichern";
                pstBrowseLabel = "Suche";
                convertText = "Konvertieren";
                systemMsg = "Ausgewähltes System";
            }
            else if (selectedLanguage == 6)
            {
                pstPathLabel = "Percorso del file";
                pstPathPlaceholder = "Scegli il percorso del file che vuoi convertire";
                savePathLabel = "Percorso di salvataggio";
                pstBrowseLabel = "Ricerca";
                convertText = "Convertire";
                systemMsg = "Sistema selezionato";
            }
            else if (selectedLanguage == 7)
            {
                pstPathLabel = "恩 挖掘挖掘挖掘挖";
                pstPathPlaceholder = "恩 挖掘挖掘挖掘挖掘垦 挖掘挖掘挖掘挖掘挖掘挖掘挖掘";
                savePathLabel = "恩 挖掘挖掘挖掘挖掘挖掘挖掘";
                pstBrowseLabel = "恩 挖掘挖掘";
                convertText = "恩 挖掘挖掘挖掘挖掘";
                systemMsg = "恩 挖掘挖掘挖掘挖掘挖";
            }
            else if (selectedLanguage == 8)
            {
                // Last branch; a selectedLanguage above 8 falls through every test and changes
                // nothing.
                pstPathLabel = "Путь к файлу";
                pstPathPlaceholder = "Выберите путь к файлу, который вы хотите конвертировать";
                savePathLabel = "Путь сохранения";
                pstBrowseLabel = "Поиск";
                convertText = "Конвертируйте";
                systemMsg = "Выбранная система";
            }
        }
    }
}
