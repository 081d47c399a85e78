/*
 * Builds the selectable UI languages from subfolders of the current working directory whose names
 * are culture names, such as "ru-RU", storing each one's native name and code. Folders that
 * GetCultureInfo rejects are skipped by the empty catch. LanguageName.ToString returns the native
 * name, which is what a list shows for an item.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Globalization;

namespace BlackBoxWPF
{
    public class LanguageList : ObservableCollection<LanguageName>
    {
        public LanguageList() : base()
        {
            DirectoryInfo di = new DirectoryInfo(Directory.GetCurrentDirectory());
            DirectoryInfo[] dis = di.GetDirectories();
            foreach (DirectoryInfo d in dis)
            {
                try
                {
                    CultureInfo ci = CultureInfo.GetCultureInfo(d.Name);
                    this.Add(new LanguageName(ci.NativeName, ci.Name));
                }
                catch
                {
                }
            }
        }
    }

    public class LanguageName
    {
        private string nativeName;
        private string codeName;

        public LanguageName(string native, string code)
        {
            nativeName = native;
            codeName = code;
        }

        public string NativeName
        {
            get { return nativeName; }
            set { nativeName = value; }
        }

        public string CodeName
        {
            get { return codeName; }
            set { codeName = value; }
        }

        public override string ToString()
        {
            return NativeName;
        }
    }
}
