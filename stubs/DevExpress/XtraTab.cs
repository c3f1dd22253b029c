// Stand-in for the DevExpress types that src/ uses, built on System.Windows.Forms; not the real suite.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { if (TabPages.Contains(value)) SelectedTab = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
