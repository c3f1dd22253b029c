// Stand-in for the DevExpress types that src/ uses, built on System.Windows.Forms; not the real suite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SimpleButton : Button
    {
    }

    /// <summary>A text box whose ErrorText is shown beside it.</summary>
    public class TextEdit : TextBox
    {
        private readonly ErrorProvider errors = new ErrorProvider();

        public RepositoryItem Properties { get; } = new RepositoryItem();

        public string ErrorText
        {
            get { return errors.GetError(this); }
            set { errors.SetError(this, value); }
        }
    }

    /// <summary>
    /// A drop-down list of the rows of Properties.DataSource showing DisplayMember; EditValue is the
    /// ValueMember value of the chosen row.
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        private readonly ErrorProvider errors = new ErrorProvider();
        private readonly List<object> values = new List<object>();

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            // The list shows only the DisplayMember text of each row and ignores
            // Properties.Columns, whereas the DevExpress popup lists the columns configured there.
            Properties.DataSourceChanged += delegate
            {
                Items.Clear();
                values.Clear();
                foreach (DataRowView row in Properties.Rows())
                {
                    values.Add(row[Properties.ValueMember]);
                    Items.Add(row[Properties.DisplayMember].ToString());
                }
            };
        }

        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();

        public object EditValue
        {
            get { return SelectedIndex < 0 ? null : values[SelectedIndex]; }
            set { SelectedIndex = values.IndexOf(value); }
        }

        public int ItemIndex
        {
            get { return SelectedIndex; }
        }

        public string ErrorText
        {
            get { return errors.GetError(this); }
            set { errors.SetError(this, value); }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Ellipsis, Delete, OK, Close }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }

        /// <summary>
        /// This stub keeps only the field name and caption; width, format, visibility, alignment
        /// and sort order are dropped, whereas DevExpress stores them as settings of the lookup
        /// column.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString,
            bool visible, HorzAlignment alignment, ColumnSortOrder sortOrder) : this(fieldName)
        {
            Caption = caption;
        }

        public string FieldName { get; }
        public string Caption { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// The settings of a lookup: the rows of DataSource, shown by DisplayMember and stored by
    /// ValueMember. As a grid column's editor it shows and picks the row whose value is in the cell.
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        private object dataSource;

        internal event EventHandler DataSourceChanged;

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public List<LookUpColumnInfo> Columns { get; } = new List<LookUpColumnInfo>();
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public string NullText { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowFooter { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (DataSourceChanged != null) DataSourceChanged(this, EventArgs.Empty);
            }
        }

        internal IList Rows()
        {
            var source = dataSource as IListSource;
            return source != null ? source.GetList() : (IList)dataSource ?? new object[0];
        }
    }
}
