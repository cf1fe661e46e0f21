/*
 * One mail folder found under the source path: its name and the full path of its parent.
 */
namespace PSTConverterWizard
{
    public class FolderInfoClass
    {
        public string FolderName;
        public string Parent;
    }
}
